using Cube.Core.Events;
using Cube.Graphics.Driver;
using Cube.Graphics.Windows.Events;
using System.Numerics;
using Cube.Core.Driver.Graphics.LowLevel.Buffers;
using Cube.Core.Logging;
using Cube.Core.Maths.Base;
using Cube.Framework.Common.Ui;
using Cube.Framework.Renderer;
using Cube.UI.Common.Constraints;
using Cube.UI.Common.Elements;
using Cube.UI.Common.Renderers;
using Cube.UI.Common.Styles;
using Cube.UI.Common.Texting;
using Cube.GameSystems.BaseAssets;
using Cube.Graphics;
using Cube.Graphics.Models;
using Cube.Graphics.Models.Shapes;

namespace Cube.UI.Elements;

/// UiCanvas is a class that represents a canvas for user interface elements. It implements the IUiCanvas interface.
public sealed class UiCanvas : IUiCanvas
{
    #region Public Properties

    public float ZOrder { get; set; } = 900f;
    public Dictionary<string, IFont> Fonts { get; set; }

    #endregion

    /// Constructs a new instance of the UiCanvas class.
    /// <param name="name">The name of the canvas.</param>
    /// <param name="constraints">The constraints for layout the canvas.</param>
    /// <param name="shader">The shader used for rendering the canvas.</param>
    public UiCanvas(string name, IUiConstraints constraints, Shader shader, IUniformBuffer modelUniformBuffer)
    {
        Shader = shader ?? throw new ArgumentNullException(nameof(shader));
        // Starts dirty so that the layout call at the end of the constructor actually runs.
        _dirty = true;

        Name = name;
        Visible = true;
        Fonts = [];

        Parent = null;
        Children = new List<IUiElement>();

        // Throws if there is no graphics driver or no current window.
        _viewport = GraphicsApi.GraphicsDriver?.CurrentWindow?.Viewport ?? throw new InvalidOperationException("Window not found");
        Position = Vector3.Zero;
        // A placeholder until the layout call at the end of the constructor.
        Size = new Size(1, 1);
        ElementStyle = new ElementStyle();

        Constraints = constraints;

        // Handler for the window size changed event
        EventBus.Subscribe<ViewportResized>(e =>
        {
            // Dirty must be set before the relayout, or UpdateLayout returns at once.
            _viewport = e.Data;
            _dirty = true;

            // Only the X and Y of the parent position feed the layout. Z is ignored, and this
            // element's own ZOrder is used instead.
            UpdateLayout(new Vector3(_viewport.Position, 0), _viewport.Size);
        });

        UpdateLayout(new Vector3(_viewport.Position, 0), _viewport.Size);
    }

    public void OnInit()
    {
        foreach (var child in Children) child.OnInit();
    }

    /// <summary>
    /// Forwards to direct children only; deeper elements are updated by their own parents.
    /// </summary>
    public void Update(double deltaTime)
    {
        OnUpdate?.Invoke(this);

        foreach (var child in Children) child.Update(deltaTime);
    }

    /// <summary>
    /// The scissor is set before the background, so the background is clipped as well. It is reset
    /// after the children so that later drawing is not clipped.
    /// </summary>
    public void Render(IRenderer renderer)
    {
        OnRender?.Invoke(this);

        var defaultStyle = ElementStyle.GetRulesForState(UiElementState.Default);

        // Scissor rect so nothing is drawn outside of the canvas
        renderer.SetScissorArea(_scissorRect);
        RectangleRenderer.Render(Size, Position, defaultStyle, _mesh, Shader, renderer);

        foreach (var child in Children) child.Render(renderer);

        // Reset the scissor rect
        renderer.SetScissorArea(_viewportScissorRect);
    }

    /// <summary>
    /// The removed element keeps its Parent reference.
    /// </summary>
    public void RemoveElement(IUiElement element)
    {
        if (!Children.Contains(element))
            return;

        Children.Remove(element);
    }

    /// <summary>
    ///     Adds a button element to the canvas.
    /// </summary>
    /// <param name="text">The text of the button.</param>
    /// <param name="constraints">The constraints for layout the button.</param>
    /// <returns>The newly created button element.</returns>
    public ButtonElement AddButton(Text text, System.Action<IUiConstraints> constraints)
    {
        ArgumentNullException.ThrowIfNull(constraints);

        // The button's base constructor adds it to Children. The callback can only change the
        // constraints object it is given, because nothing is returned.
        var button = new ButtonElement(this, Shader, text);
        constraints(button.Constraints);

        // Forcing dirty makes the whole tree relayout, not only the new button.
        _dirty = true;
        UpdateLayout(new Vector3(_viewport.Position, ZOrder), _viewport.Size);

        return button;
    }

    /// <summary>
    ///     Adds a label element to the canvas.
    /// </summary>
    /// <param name="text">The text of the label.</param>
    /// <param name="constraints">The constraints for layout the label.</param>
    /// <returns>The newly created label element.</returns>
    public LabelElement Label(Text text, System.Action<IUiConstraints> constraints)
    {
        ArgumentNullException.ThrowIfNull(constraints);

        var label = new LabelElement(this, Shader, text);
        constraints(label.Constraints);

        _dirty = true;
        UpdateLayout(new Vector3(_viewport.Position, ZOrder), _viewport.Size);

        return label;
    }

    /// <summary>
    ///     Updates the layout of the canvas based on the specified parent position and size.
    /// </summary>
    /// <param name="parentPosition">The position of the parent element.</param>
    /// <param name="parentSize">The size of the parent element.</param>
    public void UpdateLayout(Vector3 parentPosition, Size parentSize)
    {
        // If there is no change, don't update
        if (!_dirty)
            return;

        // Size first, because the X and Y constraints take the computed width and height.
        var calculatedWidth = Constraints.CalculateWidth(parentSize.Width);
        var calculatedHeight = Constraints.CalculateHeight(parentSize.Height);

        var calculatedX = Constraints.CalculateX(parentPosition.X, parentSize.Width, calculatedWidth);
        var calculatedY = Constraints.CalculateY(parentPosition.Y, parentSize.Height, calculatedHeight);

        Position = new Vector3(calculatedX, calculatedY, ZOrder);
        Size = new Size(calculatedWidth, calculatedHeight);

        // --------------------------------------------------------------------

        var xMin = Position.X;
        // Moves Y to count from the bottom of the viewport. With a height of 720, a canvas at Y
        // 100 that is 200 high gives yMin 420.
        var yMin = _viewport.Height - (Position.Y + Size.Height);

        // Scissor rect so nothing is drawn outside of the canvas
        _scissorRect = new Rect(new Point(xMin, yMin), Size);
        // Covers the parent size from the origin and ignores the parent position.
        _viewportScissorRect = new Rect(new Point(0, 0), parentSize);

        // --------------------------------------------------------------------

        foreach (var child in Children) child.UpdateLayout(Position, Size);

        // Cleared only after the children are laid out. Until something sets dirty again, later
        // calls don't reach the children, so their constraint changes have no effect.
        _dirty = false;
    }

    #region IUiElement  Implementation

    public Action<IUiElement>? OnUpdate { get; set; }
    public Action<IUiElement>? OnRender { get; set; }

    /// <summary>
    ///     Gets the name of the element.
    /// </summary>
    public string Name { get; }

    /// <summary>
    ///     Gets the shader used for rendering the canvas.
    /// </summary>
    public Shader Shader { get; }

    public IUiElement? Parent { get; }

    public IList<IUiElement> Children { get; }


    /// <summary>
    ///     Gets a value indicating whether the element is visible.
    /// </summary>
    public bool Visible { get; }

    /// <summary>
    ///     Gets the position of the element.
    /// </summary>
    /// <remarks>
    ///     The position of the element is expected to be relative to its parent element. When not specifying a parent, the
    ///     position will, by default, be constraint to the parent's size.
    /// </remarks>
    public Vector3 Position { get; private set; }

    /// <summary>
    ///     Gets or sets the size of the element.
    /// </summary>
    public Size Size { get; private set; }

    public IUiConstraints Constraints { get; set; }

    public IElementStyle ElementStyle { get; set; }

    #endregion

    #region Private fields

    private Viewport _viewport;

    // -----------------------------------------------------
    // Graphics mesh of the canvas
    // -----------------------------------------------------
    private readonly IMesh _mesh = new QuadMesh(true);

    private Rect _scissorRect = Rect.Zero;
    private Rect _viewportScissorRect = Rect.Zero;

    #endregion

    private bool _dirty;
}
