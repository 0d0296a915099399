namespace Cube.UI.Common.Styles;

/// <summary>
/// Defines a style configuration for UI elements.
/// </summary>
public interface IElementStyle
{
    /// <summary>
    /// Configures rules for a specific UI state.
    /// </summary>
    /// <param name="state">The UI state (e.g., Hover, Active).</param>
    /// <param name="configureRules">A delegate to configure the style rules.</param>
    /// <returns>The current style instance for chaining.</returns>
    IElementStyle SetRulesForState(UiElementState state, Action<IUiStyleRules> configureRules);

    /// <summary>
    /// Gets the style rules for a specific UI state.
    /// </summary>
    /// <param name="state">The UI state (e.g., Hover, Active).</param>
    /// <returns>The <see cref="IUiStyleRules"/> for the specified state.</returns>
    IUiStyleRules GetRulesForState(UiElementState state);
}
