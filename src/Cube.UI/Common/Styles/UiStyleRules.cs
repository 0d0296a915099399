/*
 * Mutable style values for one element state, built through a private constructor that applies
 * defaults via the same setters callers use. Default and CreateFrom each return a new instance, so
 * changes to one rule set never affect another. Every setter returns the same instance for
 * chaining, and the numeric setters reject negative values with ArgumentOutOfRangeException.
 */
using Cube.Core.Maths.Base;
using Cube.GameSystems.BaseAssets;

namespace Cube.UI.Common.Styles;

public sealed class UiStyleRules : IUiStyleRules
{
    private UiStyleRules()
    {
        // Defaults are centered alignment, white background and text, scale 1, a black border of
        // width 1 and no rounding; Width and Height stay 0.
        SetAlign(UiItemAlignment.Center);

        SetBackgroundColor(Color4.White);
        SetTextColor(Color4.White);
        SetFontScale(1f);
        SetBorder(Color4.Black, 1);
        SetBorderRadius(0);
    }

    #region IUiStyleRules Properties

    /// <summary>
    /// Although this is a property, each read builds a new instance.
    /// </summary>
    public static IUiStyleRules Default => new UiStyleRules();

    public int Width { get; private set; }
    public int Height { get; private set; }
    public UiItemAlignment Align { get; private set; }
    public Color4 TextColor { get; private set; }
    public Color4 BackgroundColor { get; private set; }
    public Sprite? BackgroundImage { get; private set; }
    public float FontScale { get; private set; }
    public float BorderRadius { get; private set; }
    public Color4 BorderColor { get; private set; }
    public int BorderWidth { get; private set; }

    #endregion

    public static IUiStyleRules CreateFrom(Action<IUiStyleRules> configuration)
    {
        // The configuration runs on the fresh instance before it is returned, so an exception
        // thrown inside it discards the rules.
        var rules = Default;
        configuration(rules);
        return rules;
    }

    public IUiStyleRules SetWidth(int value)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(value, 0);
        Width = value;
        return this;
    }

    public IUiStyleRules SetHeight(int value)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(value, 0);
        Height = value;
        return this;
    }

    public IUiStyleRules SetAlign(UiItemAlignment value)
    {
        Align = value;
        return this;
    }

    public IUiStyleRules SetTextColor(Color4 color)
    {
        TextColor = color;
        return this;
    }

    public IUiStyleRules SetBackgroundColor(Color4 color)
    {
        BackgroundColor = color;
        return this;
    }

    public IUiStyleRules SetFontScale(float value)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(value, 0);
        FontScale = value;
        return this;
    }

    public IUiStyleRules SetBorderRadius(int value)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(value, 0);
        // Stored as a fraction of the input: 25 becomes 0.25, and 0 stays 0.
        BorderRadius = value / 100f;
        return this;
    }

    public IUiStyleRules SetBorderColor(Color4 color)
    {
        BorderColor = color;
        return this;
    }

    public IUiStyleRules SetBorderWidth(int value)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(value, 0);
        BorderWidth = value;
        return this;
    }

    public IUiStyleRules SetBorder(Color4 color, int width)
    {
        // Goes through both setters so the width check still applies.
        SetBorderColor(color);
        SetBorderWidth(width);
        return this;
    }

    public IUiStyleRules SetBackgroundImage(Sprite sprite)
    {
        BackgroundImage = sprite;
        return this;
    }
}
