/*
 * Checks that rules set for Hover leave the Default state at a white background and zero radius,
 * that a border radius of 25 is read back as 0.25, and that each size setter refuses a negative
 * value.
 */
using Cube.Core.Maths.Base;
using Cube.UI.Common.Styles;

namespace Cube.UI.Tests;

public class StyleTests
{
    [Fact]
    public void Rules_are_kept_per_state_and_negative_sizes_are_refused()
    {
        var style = new ElementStyle()
            .SetRulesForState(UiElementState.Hover, rules => rules.SetBackgroundColor(Color4.Black).SetBorderRadius(25));

        var hover = style.GetRulesForState(UiElementState.Hover);
        Assert.Equal(Color4.Black, hover.BackgroundColor);
        Assert.Equal(0.25f, hover.BorderRadius);
        Assert.Equal(Color4.White, style.GetRulesForState(UiElementState.Default).BackgroundColor);
        Assert.Equal(0f, style.GetRulesForState(UiElementState.Default).BorderRadius);

        // The rules object returned for Hover is the one the setters act on; each call here throws
        // before changing it.
        Assert.Throws<ArgumentOutOfRangeException>(() => hover.SetWidth(-1));
        Assert.Throws<ArgumentOutOfRangeException>(() => hover.SetHeight(-1));
        Assert.Throws<ArgumentOutOfRangeException>(() => hover.SetFontScale(-0.5f));
        Assert.Throws<ArgumentOutOfRangeException>(() => hover.SetBorderWidth(-1));
        Assert.Throws<ArgumentOutOfRangeException>(() => hover.SetBorderRadius(-1));
    }
}
