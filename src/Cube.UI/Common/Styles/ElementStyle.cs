/*
 * Keeps one rule set per UI element state; the constructor seeds all four states with separate
 * fresh default rule sets, and SetRulesForState edits a state's set in place and returns itself
 * for chaining.
 */
namespace Cube.UI.Common.Styles;

public sealed class ElementStyle : IElementStyle
{
    public ElementStyle()
    {
        _stateStyles[UiElementState.Default] = UiStyleRules.Default;
        _stateStyles[UiElementState.Hover] = UiStyleRules.Default;
        _stateStyles[UiElementState.Active] = UiStyleRules.Default;
        _stateStyles[UiElementState.Disabled] = UiStyleRules.Default;
    }
    public IElementStyle SetRulesForState(UiElementState state, Action<IUiStyleRules> configureRules)
    {
        if (!_stateStyles.TryGetValue(state, out var style))
        {
            style = UiStyleRules.Default;
            _stateStyles[state] = style;
        }

        configureRules(style);

        return this;
    }

    public IUiStyleRules GetRulesForState(UiElementState state)
    {
        // Throws KeyNotFoundException for a state that was never stored.
        return _stateStyles[state];
    }

    private readonly Dictionary<UiElementState, IUiStyleRules> _stateStyles = new();
}
