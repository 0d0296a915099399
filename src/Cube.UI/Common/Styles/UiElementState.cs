namespace Cube.UI.Common.Styles;

/// <summary>
/// Represents the interaction state of a UI element.
/// </summary>
public enum UiElementState
{
    /// <summary>
    /// Default resting state.
    /// </summary>
    Default = 1,

    /// <summary>
    /// Active state (e.g., clicked or pressed).
    /// </summary>
    Active = 2,

    /// <summary>
    /// State when the cursor is over the element.
    /// </summary>
    Hover = 3,

    /// <summary>
    /// Disabled or non-interactive state.
    /// </summary>
    Disabled = 4,
}
