/*
 * Drives a UserInterface as the engine does, setting the mouse, then calling Update and Render for
 * each frame. The RecordingRenderer's draws, scissor areas and projections are then compared with
 * layout numbers worked from the 800×600 window. The tests cover layout and re-layout on
 * ViewportResized, glyph placement for labels, button clicking and state colours, and the order of
 * update and render callbacks. The tests share static engine state (graphics driver, event bus,
 * mouse), which is why they run one at a time.
 */
using System.Numerics;
using Cube.Core.Driver.Graphics.Enums;
using Cube.Core.Driver.Input;
using Cube.Core.Events;
using Cube.Core.Extensions;
using Cube.Core.Maths.Base;
using Cube.Framework;
using Cube.Framework.Components;
using Cube.Framework.Enums;
using Cube.Framework.Renderer;
using Cube.Graphics;
using Cube.Graphics.Driver;
using Cube.Graphics.Windows.Events;
using Cube.UI.Common.Constraints;
using Cube.UI.Common.Elements;
using Cube.UI.Common.Styles;
using Cube.UI.Common.Texting;
using Cube.UI.Elements;

namespace Cube.UI.Tests;

/// <summary>
/// The UI as the engine starts and drives it: a window, a world with a camera, and a renderer that records.
/// </summary>
public class UserInterfaceTests
{
    private readonly Window _window = new() { Viewport = new Viewport(Vector2.Zero, new Size(800, 600)) };
    private readonly CameraComponent _worldCamera = new();
    private readonly RecordingRenderer _renderer = new();
    private readonly UserInterface _ui;

    /// <summary>
    /// GraphicsApi.GraphicsDriver is static, so each test installs its own window before the UI
    /// reads its size.
    /// </summary>
    public UserInterfaceTests()
    {
        GraphicsApi.GraphicsDriver = new GraphicsDriver { CurrentWindow = _window };
        var camera = new Entity();
        camera.Components.Add(_worldCamera);
        _ui = new UserInterface(new World { Camera = camera }, _renderer);
    }

    /// <summary>
    /// In the 800×600 window this canvas is 400 wide (50%), centred at x 200, at y 50 and 200 high.
    /// </summary>
    private IUiCanvas CreateCanvas() => _ui.CreateCanvas("Test", UiConstraints.CreateFrom(c => c
        .SetX(new CenterConstraint()).SetY(new PixelConstraint(50))
        .SetWidth(new RelativeConstraint(50)).SetHeight(new PixelConstraint(200))));

    /// <summary>
    /// Mouse.SetState keeps the previous call's buttons, so a press or release is judged against
    /// the frame before.
    /// </summary>
    private void Frame(Vector2 mousePosition, params MouseButtons[] buttonsDown)
    {
        Mouse.SetState(mousePosition, buttonsDown);
        _ui.Update(1f / 60f);
        _ui.Render();
    }

    [Fact]
    public void Starts_with_the_default_font_and_refuses_a_camera_without_camera_component()
    {
        // A Text built without a font uses the default font that the UserInterface made available.
        Assert.True(new Text("Cube").TextWidth() > 0);

        // A camera entity without a CameraComponent makes the constructor throw.
        Assert.Throws<InvalidOperationException>(() => new UserInterface(new World { Camera = new Entity() }, _renderer));
    }

    [Fact]
    public void A_canvas_is_laid_out_from_the_window_and_again_with_its_children_when_the_viewport_is_resized()
    {
        var canvas = CreateCanvas();
        var label = canvas.Label(new Text("x"), c => c
            .SetX(new PixelConstraint(10)).SetY(new PixelConstraint(20)).SetWidth(new RelativeConstraint(50)));

        Assert.Equal((200f, 50f, new Size(400, 200)), (canvas.Position.X, canvas.Position.Y, canvas.Size));
        // The label is placed from the canvas: 200 + 10, 50 + 20, and 50% of 400 = 200 wide.
        Assert.Equal((210f, 70f, new Size(200, 10)), (label.Position.X, label.Position.Y, label.Size));
        Frame(Vector2.Zero);
        // The canvas's scissor y is 600 − 50 − 200 = 350, counted from the window's bottom; the
        // full window follows.
        Assert.Equal([new Rect(200, 350, 400, 200), new Rect(0, 0, 800, 600)], _renderer.ScissorAreas);

        _window.Viewport = new Viewport(Vector2.Zero, new Size(1000, 500));
        // Changing the viewport alone does nothing; publishing ViewportResized makes the UI lay
        // itself out again.
        EventBus.Publish(new ViewportResized(_window.Viewport));

        Assert.Equal((250f, 50f, new Size(500, 200)), (canvas.Position.X, canvas.Position.Y, canvas.Size));
        Assert.Equal((260f, 70f, new Size(250, 10)), (label.Position.X, label.Position.Y, label.Size));
        Frame(Vector2.Zero);
        // The canvas's scissor y is now 500 − 50 − 200 = 250.
        Assert.Equal([new Rect(250, 250, 500, 200), new Rect(0, 0, 1000, 500)], _renderer.ScissorAreas);

        // An element without a parent keeps its depth however often it is laid out.
        var orphan = new LabelElement(null!, label.Shader!, new Text("x"));
        canvas.Children.Add(orphan);
        EventBus.Publish(new ViewportResized(_window.Viewport));
        var depth = orphan.Position.Z;
        EventBus.Publish(new ViewportResized(_window.Viewport));
        Assert.Equal(depth, orphan.Position.Z);
    }

    [Fact]
    public void A_label_draws_one_glyph_quad_per_visible_character_in_the_text_colour()
    {
        // Seven characters, of which only a, b, c and d are visible; the space, '\n' and '\t' move
        // the pen without drawing.
        var label = CreateCanvas().Label(new Text("ab c\n\td"), c => c.SetX(new PixelConstraint(10)));
        label.ElementStyle.SetRulesForState(UiElementState.Default, rules => rules.SetTextColor(Color4.Black));
        var font = label.Text.Font;

        Frame(Vector2.Zero);

        // Glyph quads are drawn as Triangles; TriangleStrip draws are the element backgrounds.
        var glyphs = _renderer.Draws.Where(draw => draw.PrimitiveType == PrimitiveType.Triangles).ToList();
        Assert.Equal(4, glyphs.Count);
        Assert.All(glyphs, draw => Assert.Equal((Color4.Black, font.Atlas), (draw.Color!.Value, draw.Texture!)));
        Assert.Equal(font.GetGlyph('a').Uv.ToPosition(), glyphs[0].UvOffset);
        Assert.Equal(font.GetGlyph('a').Uv.ToSizeVector(), glyphs[0].UvSize);

        // A quad's model matrix places its centre: pen x plus the glyph's offset plus half its
        // width.
        float CentreX(float penX, char c) => penX + font.GetGlyph(c).Offset.X + font.GetGlyph(c).Size.X / 2f;
        var left = label.Position.X;
        var space = font.GetGlyph(' ').Advance;
        Assert.Equal(CentreX(left, 'a'), glyphs[0].ModelMatrix.M41, 3);
        Assert.Equal(CentreX(left + font.GetGlyph('a').Advance + font.GetGlyph('b').Advance + space, 'c'), glyphs[2].ModelMatrix.M41, 3);
        // '\n' goes back to the label's left, one line lower; '\t' moves on four spaces.
        Assert.Equal(CentreX(left + 4 * space, 'd'), glyphs[3].ModelMatrix.M41, 3);
        // The second line sits one 'A' line height plus 5 pixels below the first.
        Assert.Equal(glyphs[0].ModelMatrix.M42 + font.GetGlyph('A').LineHeight + 5, glyphs[3].ModelMatrix.M42, 3);

        // At another font scale the offset to the quad's centre scales with the quad.
        label.ElementStyle.SetRulesForState(UiElementState.Default, rules => rules.SetFontScale(2f));
        Frame(Vector2.Zero);
        var a = font.GetGlyph('a');
        Assert.Equal(left + 2f * (a.Offset.X + a.Size.X / 2f), _renderer.Draws.First(draw => draw.PrimitiveType == PrimitiveType.Triangles).ModelMatrix.M41, 3);
    }

    [Fact]
    public void A_button_clicks_once_when_pressed_and_released_over_it_and_is_drawn_in_the_colour_of_its_state()
    {
        var button = CreateCanvas().AddButton(new Text("OK"), c => c
            .SetX(new PixelConstraint(10)).SetY(new PixelConstraint(10))
            .SetWidth(new PixelConstraint(100)).SetHeight(new PixelConstraint(40)));
        var clicks = 0;
        button.OnClick = _ => clicks++;
        // The centre of the 100×40 button.
        var over = new Vector2(button.Position.X + 50, button.Position.Y + 20);
        var away = Vector2.Zero;

        Color4? Background(Vector2 mousePosition, params MouseButtons[] buttonsDown)
        {
            Frame(mousePosition, buttonsDown);
            return _renderer.Draws.Last(draw => draw.PrimitiveType == PrimitiveType.TriangleStrip).Color;
        }

        // Three colours for three states: idle, hovered, and pressed.
        Assert.Equal("#34495e".ToColor4(), Background(away));
        Assert.Equal("#27ae61".ToColor4(), Background(over));
        // Pressing alone does not click; the click comes on release over the button.
        Assert.Equal("#1b7b44".ToColor4(), Background(over, MouseButtons.Left));
        Assert.Equal(0, clicks);
        Assert.Equal("#27ae61".ToColor4(), Background(over));
        Assert.Equal(1, clicks);

        // Released away from it, then released over it after a press elsewhere: no click.
        Background(over, MouseButtons.Left);
        Background(away);
        Background(away, MouseButtons.Left);
        Background(over);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void A_frame_reaches_each_element_until_it_is_removed_and_gives_the_world_camera_back_its_projection()
    {
        var canvas = CreateCanvas();
        var label = canvas.Label(new Text("x"), _ => { });
        var button = canvas.AddButton(new Text("y"), _ => { });
        var calls = new List<string>();
        foreach (var element in new IUiElement[] { canvas, label, button })
        {
            element.OnUpdate = e => calls.Add($"update {e.GetType().Name}");
            element.OnRender = e => calls.Add($"render {e.GetType().Name}");
        }

        Frame(Vector2.Zero);
        // Every update runs before any render, parent first, then children in the order they were
        // added.
        Assert.Equal(
            ["update UiCanvas", "update LabelElement", "update ButtonElement", "render UiCanvas", "render LabelElement", "render ButtonElement"],
            calls);
        var uiProjection = new CameraComponent { ProjectionMode = ProjectionMode.Orthographic }.ProjectionMatrix;
        Assert.NotEqual(uiProjection, _worldCamera.ProjectionMatrix);
        // The UI draws with an orthographic window projection, then restores the world camera's
        // projection for the rest of the frame.
        Assert.Equal([uiProjection, _worldCamera.ProjectionMatrix], _renderer.Projections);

        calls.Clear();
        canvas.RemoveElement(label);
        Frame(Vector2.Zero);
        Assert.Equal(["update UiCanvas", "update ButtonElement", "render UiCanvas", "render ButtonElement"], calls);
        // Only the button's 'y' glyph remains once the label is removed.
        Assert.Single(_renderer.Draws, draw => draw.PrimitiveType == PrimitiveType.Triangles);
    }
}
