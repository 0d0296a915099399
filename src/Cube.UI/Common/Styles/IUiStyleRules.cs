using Cube.Core.Maths.Base;
using Cube.GameSystems.BaseAssets;

namespace Cube.UI.Common.Styles;

/// <summary>
/// Defines visual style rules for a UI element, including dimensions, colors, borders, and background.
/// </summary>
public interface IUiStyleRules
{
    #region Properties

    /// <summary>
    /// Gets the width of the element. 0 value is default and means expantion to fill free space in parent.
    /// </summary>
    int Width { get; }

    /// <summary>
    /// Gets the height of the element. 0 value is default and means expantion to fill free space in parent.
    /// </summary>
    int Height { get; }

    /// <summary>
    /// Gets the alignment of the element.
    /// </summary>
    UiItemAlignment Align { get; }

    /// <summary>
    /// Gets the text color of the element.
    /// </summary>
    Color4 TextColor { get; }

    /// <summary>
    /// Gets the background color of the element.
    /// </summary>
    Color4 BackgroundColor { get; }

    /// <summary>
    /// Gets the background image (sprite) of the element.
    /// </summary>
    Sprite? BackgroundImage { get; }

    /// <summary>
    /// Gets the font scale for text rendering.
    /// </summary>
    float FontScale { get; }

    /// <summary>
    /// Gets the corner radius for rounded edges.
    /// </summary>
    float BorderRadius { get; }

    /// <summary>
    /// Gets the border color.
    /// </summary>
    Color4 BorderColor { get; }

    /// <summary>
    /// Gets the border thickness.
    /// </summary>
    int BorderWidth { get; }
    #endregion

    #region Methods
    /// <summary>
    /// Sets the element's width.
    /// </summary>
    /// <param name="value">Width in pixels.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetWidth(int value);

    /// <summary>
    /// Sets the element's height.
    /// </summary>
    /// <param name="value">Height in pixels.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetHeight(int value);

    /// <summary>
    /// Sets the element's alignment.
    /// </summary>
    /// <param name="value">The aligment.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetAlign(UiItemAlignment value);

    /// <summary>
    /// Sets the text color.
    /// </summary>
    /// <param name="color">RGBA color.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetTextColor(Color4 color);

    /// <summary>
    /// Sets the background color.
    /// </summary>
    /// <param name="color">RGBA color.</param>
    /// <returns>The current style instance for chaining.</returns>
    IUiStyleRules SetBackgroundColor(Color4 color);

    /// <summary>
    /// Sets the font scale.
    /// </summary>
    /// <param name="value">Scale multiplier.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetFontScale(float value);

    /// <summary>
    /// Sets the corner radius for rounded borders.
    /// </summary>
    /// <param name="value">Radius in pixels.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetBorderRadius(int value);

    /// <summary>
    /// Sets the border color.
    /// </summary>
    /// <param name="color">RGBA color.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetBorderColor(Color4 color);

    /// <summary>
    /// Sets the border thickness.
    /// </summary>
    /// <param name="value">Thickness in pixels.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetBorderWidth(int value);

    /// <summary>
    /// Sets the border thickness and color.
    /// </summary>
    /// <param name="color">RGBA color.</param>
    /// <param name="width">Thickness in pixels.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetBorder(Color4 color, int width);

    /// <summary>
    /// Sets the background image (sprite).
    /// </summary>
    /// <param name="sprite">The sprite instance.</param>
    /// <returns>The current style rule instance for chaining.</returns>
    IUiStyleRules SetBackgroundImage(Sprite sprite);
    #endregion
}
