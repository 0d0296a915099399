using Cube.UI.Common.Elements;
using Cube.UI.Common.Texting;

namespace Cube.UI.Elements;

/// <summary>
/// Defines a UI canvas element that serves as the root for a UI hierarchy and supports adding various UI elements.
/// </summary>
public interface IUiCanvas : IUiElement
{
    /// <summary>
    /// Gets the name of this canvas.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Removes the specified UI element from the canvas.
    /// </summary>
    /// <param name="element">The UI element to remove.</param>
    void RemoveElement(IUiElement element);

    /// <summary>
    /// Adds a button element to the canvas.
    /// </summary>
    /// <param name="text">The text to display on the button.</param>
    /// <param name="constraints">An action to configure the button's layout constraints.</param>
    /// <returns>The newly created <see cref="ButtonElement"/>.</returns>
    ButtonElement AddButton(Text text, Action<IUiConstraints> constraints);

    /// <summary>
    /// Adds a label element to the canvas.
    /// </summary>
    /// <param name="text">The text to display in the label.</param>
    /// <param name="constraints">An action to configure the label's layout constraints.</param>
    /// <returns>The newly created <see cref="LabelElement"/>.</returns>
    LabelElement Label(Text text, Action<IUiConstraints> constraints);
}
