/*
 * Lays out one set of constraints against a parent 800 wide and 600 high, then adds maximums and
 * minimums step by step and checks the clamped results.
 */
using Cube.UI.Common.Constraints;
using Cube.UI.Common.Elements;

namespace Cube.UI.Tests;

public class UiConstraintsTests
{
    [Fact]
    public void Layout_follows_pixel_relative_and_center_constraints_within_min_and_max()
    {
        var constraints = UiConstraints.CreateFrom(c => c
            .SetX(new CenterConstraint())
            .SetY(new PixelConstraint(30))
            .SetWidth(new RelativeConstraint(50))
            .SetHeight(new PixelConstraint(40)));

        var width = constraints.CalculateWidth(800);
        Assert.Equal(400, width);
        Assert.Equal(40, constraints.CalculateHeight(600));
        // Centring: parent x 100 + (800 − 400) / 2 = 300.
        Assert.Equal(100 + 200, constraints.CalculateX(100, 800, width));
        // A pixel Y is an offset from the parent's y: 50 + 30 = 80.
        Assert.Equal(50 + 30, constraints.CalculateY(50, 600, 40));

        // Unset maximums are the parent's: a size and a position are kept inside it.
        constraints.SetWidth(new PixelConstraint(900)).SetY(new PixelConstraint(700));
        Assert.Equal(800, constraints.CalculateWidth(800));
        // The y of 700 is clamped to 600, the parent's height, not to 600 minus the element's
        // height of 40.
        Assert.Equal(600, constraints.CalculateY(0, 600, 40));

        constraints.SetMaxWidth(new PixelConstraint(300)).SetMinX(new PixelConstraint(350));
        Assert.Equal(300, constraints.CalculateWidth(800));
        // Centred with width 600 the x would be (800 − 600) / 2 = 100; the minimum raises it to
        // 350.
        Assert.Equal(350, constraints.CalculateX(0, 800, 600));

        // A minimum above the maximum wins.
        constraints.SetMinWidth(new PixelConstraint(500)).SetMinY(new PixelConstraint(650)).SetMaxY(new PixelConstraint(620));
        Assert.Equal(500, constraints.CalculateWidth(800));
        // The minimum of 650 beats both the maximum of 620 and the parent bound of 600 that gave
        // 600 above.
        Assert.Equal(650, constraints.CalculateY(0, 600, 40));
    }
}
