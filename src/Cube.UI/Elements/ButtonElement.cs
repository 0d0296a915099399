/*
 * A clickable rectangle with a centered text label as its child. Each update hit-tests the mouse
 * against the button's area and moves between the Default, Hover and Active states, firing OnClick
 * on a left release over the button while it is Active. Rendering draws the rectangle in the
 * current state's style, then the label.
 */
using Cube.Core.Extensions;
using Cube.Core.Logging;
using System.Numerics;
using Cube.Core.Driver.Input;
using Cube.Core.Maths.Base;
using Cube.Framework.Renderer;
using Cube.UI.Common.Constraints;
using Cube.GameSystems.BaseAssets;
using Cube.Graphics.Models.Shapes;
using Cube.UI.Common.Elements;
using Cube.UI.Common.Renderers;
using Cube.UI.Common.Styles;
using Cube.UI.Common.Texting;

namespace Cube.UI.Elements;

public sealed class ButtonElement : UiElement<bool>
{
    /// <summary>
    /// The label's pixel width and height are measured once here from the initial text, and the
    /// label is centered inside the button.
    /// </summary>
    public ButtonElement(IUiElement parent, Shader shader, Text text)
            : base(shader, parent, false)
    {
        _mesh = new QuadMesh(true);

        // create a label element as a child of this button
        _labelElement = new LabelElement(this, shader, text)
        {
                Constraints = UiConstraints.Default
                                           .SetX(new CenterConstraint())
                                           .SetY(new CenterConstraint())
                                           .SetWidth(new PixelConstraint(text.TextWidth()))
                                           .SetHeight(new PixelConstraint(text.TextHeight()))
        };

        // Each state gets its own fresh default rules; Hover, Active and Disabled change only the
        // background color and otherwise keep the library defaults, not the Default state's
        // values.
        ElementStyle = new ElementStyle()
                      .SetRulesForState(UiElementState.Default,
                                        rules => rules.SetAlign(UiItemAlignment.Center)
                                                      .SetBackgroundColor("#34495e".ToColor4())
                                                      .SetBorderColor(Core.Maths.Base.Color4.Black)
                                                      .SetTextColor(Core.Maths.Base.Color4.White)
                                                      .SetBorderWidth(1)
                                                      .SetBorderRadius(0))
                      .SetRulesForState(UiElementState.Hover, rules => rules.SetBackgroundColor("#27ae61".ToColor4()))
                      .SetRulesForState(UiElementState.Active, rules => rules.SetBackgroundColor("#1b7b44".ToColor4()))
                      .SetRulesForState(UiElementState.Disabled, rules => rules.SetBackgroundColor("#17212b".ToColor4()));
    }

    public Text Text
    {
        get => _labelElement.Text;
        set => _labelElement.Text = value;
    }

    /// <summary>
    /// Invoked with this button as its argument, at most once per release.
    /// </summary>
    public Action<ButtonElement>? OnClick;

    /// <inheritdoc />
    public override void Update(double deltaTime)
    {
        if (Parent == null)
        {
            Log.LogError("Lable may not be updated without a parent.", this);
            return;
        }

        base.Update(deltaTime);

        var mousePosition = Mouse.MousePosition;
        // An inclusive bounds test: at position (10,20) with size 100x30, the mouse counts as over
        // for X in 10..110 and Y in 20..50.
        var isMouseOver = mousePosition.X >= Position.X && mousePosition.Y >= Position.Y && mousePosition.X <= Position.X + Size.Width &&
                          mousePosition.Y <= Position.Y + Size.Height;

        if (isMouseOver)
        {
            // A fresh press or a held button over the element makes it Active; holding while
            // moving in from outside also counts, since ButtonDown sets Active too.
            if (Mouse.ButtonHit(MouseButtons.Left))
            {
                CurrentState = UiElementState.Active;
            }
            else if (Mouse.ButtonReleased(MouseButtons.Left))
            {
                // The click fires only when the release happens over the button after it became
                // Active; moving off while holding resets the state to Default, so releasing
                // outside never clicks.
                if (CurrentState == UiElementState.Active) OnClick?.Invoke(this);

                CurrentState = UiElementState.Hover;
            }
            else if (Mouse.ButtonDown(MouseButtons.Left))
            {
                CurrentState = UiElementState.Active;
            }
            else
            {
                CurrentState = UiElementState.Hover;
            }
        }
        else
        {
            CurrentState = UiElementState.Default;
        }

        _labelElement.Update(deltaTime);
    }

    /// <inheritdoc />
    public override void Render(IRenderer renderer)
    {
        if (Parent == null)
        {
            Log.LogError("Lable may not be rendered without a parent.", this);
            return;
        }

        base.Render(renderer);
        var currentStyle = ElementStyle.GetRulesForState(CurrentState);
        // The rectangle is drawn before the label so the text lands on top.
        RectangleRenderer.Render(Size, Position, currentStyle, _mesh, Shader, renderer);

        _labelElement.Render(renderer);
    }

    #region Private fields

    private readonly QuadMesh _mesh;
    private readonly LabelElement _labelElement;

    #endregion
}
