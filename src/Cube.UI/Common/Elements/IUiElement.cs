using System.Numerics;
using Cube.Core.Maths.Base;
using Cube.Framework.Renderer;
using Cube.GameSystems.BaseAssets;
using Cube.UI.Common.Styles;

namespace Cube.UI.Common.Elements;

/// <summary>
/// Defines a UI element that can be updated, rendered, and organized hierarchically.
/// </summary>
public interface IUiElement
{
    #region Properties
    /// <summary>
    /// Gets the ParentElement object.
    /// </summary>
    IUiElement? Parent { get; }

    /// <summary>
    /// Gets the collection of child UI elements.
    /// </summary>
    IList<IUiElement> Children { get; }

    /// <summary>
    /// Gets the Shader object that will be used to render this element.
    /// </summary>
    Shader? Shader { get; }

    /// <summary>
    /// Gets a value indicating whether the element is visible.
    /// </summary>
    bool Visible { get; }

    /// <summary>
    /// Gets or sets the Z order used to determine rendering layer order. Default is 0.0f.
    /// </summary>
    float ZOrder { get; set; }

    /// <summary>
    /// Defines a callback delegate that can be assigned to be executed when this element updates.
    /// </summary>
    Action<IUiElement>? OnUpdate { get; set; }

    /// <summary>
    /// Defines a callback delegate that can be assigned to be executed when this element renders.
    /// </summary>
    Action<IUiElement>? OnRender { get; set; }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the position of the element.
    /// </summary>
    Vector3 Position { get; }

    /// <summary>
    /// Gets the size of the element.
    /// </summary>
    Size Size { get; }

    /// <summary>
    /// Gets the UI constraints for this element.
    /// </summary>
    IUiConstraints Constraints { get; set; }

    /// <summary>
    /// Gets the element style.
    /// </summary>
    IElementStyle ElementStyle { get; set; }
    #endregion

    /// <summary>
    /// Initializes any extra thing.
    /// </summary>
    void OnInit();

    /// <summary>
    /// Executes the update logic for this UI element and its children.
    /// </summary>
    /// <param name="deltaTime">The time elapsed since the last update.</param>
    void Update(double deltaTime);

    /// <summary>
    /// Renders this UI element and its children.
    /// </summary>
    void Render(IRenderer renderer);

    /// <summary>
    /// Updates the position, size and constraints of this element.
    /// </summary>
    /// <param name="parentPosition">Parent position.</param>
    /// <param name="parentSize">Parent size.</param>
    internal void UpdateLayout(Vector3 parentPosition, Size parentSize);
}
