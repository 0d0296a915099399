namespace Cube.UI.Common.Styles;

/// <summary>
/// Defines the alignment of UI items within a layout or container. 
/// </summary>
public enum UiItemAlignment
{
    /// <summary>
    /// Aligns items to the start of the axis.
    /// </summary>
    Start = 0,

    /// <summary>
    /// Centers items along the axis.
    /// </summary>
    Center = 1,

    /// <summary>
    /// Aligns items to the end of the axis.
    /// </summary>
    End = 2,
}
