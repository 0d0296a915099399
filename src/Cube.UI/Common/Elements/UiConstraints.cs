/*
 * Holds twelve optional constraints, a value plus a min and a max for each of X, Y, width and
 * height, and resolves them into layout numbers. Instances come only from Default or CreateFrom,
 * which start from fixed pixel defaults; the fluent setters replace one constraint each and return
 * the same object for chaining. Width and height should be resolved before X and Y, because the
 * position methods take the element's own size as input. Each Calculate method evaluates value,
 * min and max, raises max to min when they cross, and clamps.
 */
using Cube.UI.Common.Constraints;

namespace Cube.UI.Common.Elements;

public sealed class UiConstraints : IUiConstraints
{
    /// <summary>
    /// Defaults are position 0, size 10 by 10 and minimums 0; all four maximums stay null, so they
    /// fall back to parent bounds at calculation time.
    /// </summary>
    private UiConstraints()
    {
        // Set defaults
        XConstraint = new PixelConstraint(0f);
        YConstraint = new PixelConstraint(0f);
        WidthConstraint = new PixelConstraint(10f);
        HeightConstraint = new PixelConstraint(10f);
        MinXConstraint = new PixelConstraint(0f);
        MinYConstraint = new PixelConstraint(0f);
        MinWidthConstraint = new PixelConstraint(0f);
        MinHeightConstraint = new PixelConstraint(0f);
    }

    /// <summary>
    /// Builds a new instance on every access, so callers never share one mutable default.
    /// </summary>
    public static IUiConstraints Default => new UiConstraints();

    public IConstraint? XConstraint { get; private set; }
    public IConstraint? MinXConstraint { get; private set; }
    public IConstraint? MaxXConstraint { get; private set; }
    public IConstraint? YConstraint { get; private set; }
    public IConstraint? MinYConstraint { get; private set; }
    public IConstraint? MaxYConstraint { get; private set; }
    public IConstraint? WidthConstraint { get; private set; }
    public IConstraint? MinWidthConstraint { get; private set; }
    public IConstraint? MaxWidthConstraint { get; private set; }
    public IConstraint? HeightConstraint { get; private set; }
    public IConstraint? MinHeightConstraint { get; private set; }
    public IConstraint? MaxHeightConstraint { get; private set; }

    /// <summary>
    /// The callback mutates a fresh default instance in place before it is returned; e.g. c =&gt;
    /// c.SetWidth(new RelativeConstraint(50)) changes width and keeps every other default.
    /// </summary>
    public static IUiConstraints CreateFrom(Action<IUiConstraints> configuration)
    {
        var defaultConstraints = Default;
        configuration(defaultConstraints);
        return defaultConstraints;
    }

    public IUiConstraints SetX(IConstraint constraint)
    {
        XConstraint = constraint;
        return this;
    }

    public IUiConstraints SetMinX(IConstraint constraint)
    {
        MinXConstraint = constraint;
        return this;
    }

    public IUiConstraints SetMaxX(IConstraint constraint)
    {
        MaxXConstraint = constraint;
        return this;
    }

    public IUiConstraints SetY(IConstraint constraint)
    {
        YConstraint = constraint;
        return this;
    }

    public IUiConstraints SetMinY(IConstraint constraint)
    {
        MinYConstraint = constraint;
        return this;
    }

    public IUiConstraints SetMaxY(IConstraint constraint)
    {
        MaxYConstraint = constraint;
        return this;
    }

    public IUiConstraints SetWidth(IConstraint constraint)
    {
        WidthConstraint = constraint;
        return this;
    }

    public IUiConstraints SetMinWidth(IConstraint constraint)
    {
        MinWidthConstraint = constraint;
        return this;
    }
    
    public IUiConstraints SetMaxWidth(IConstraint constraint)
    {
        MaxWidthConstraint = constraint;
        return this;
    }

    public IUiConstraints SetHeight(IConstraint constraint)
    {
        HeightConstraint = constraint;
        return this;
    }

    public IUiConstraints SetMinHeight(IConstraint constraint)
    {
        MinHeightConstraint = constraint;
        return this;
    }
    
    public IUiConstraints SetMaxHeight(IConstraint constraint)
    {
        MaxHeightConstraint = constraint;
        return this;
    }
    
    /// <summary>
    /// Adds parentX to the constraint result, then clamps. With defaults, parentX 10 and
    /// parentWidth 100: x is 0, minX is 0, maxX falls back to 110, so the result is Clamp(10, 0,
    /// 110) = 10.
    /// </summary>
    public float CalculateX(float parentX, float parentWidth, float selfWidth)
    {
        var x = XConstraint?.Calculate(parentX, parentWidth, selfWidth) ?? parentX;
        var minX = MinXConstraint?.Calculate(parentX, parentWidth, selfWidth) ?? parentX;
        var maxX = MaxXConstraint?.Calculate(parentX, parentWidth, selfWidth) ?? parentX + parentWidth;
        
        // When min exceeds max, min wins, which also keeps Math.Clamp from throwing on an inverted
        // range.
        if (minX > maxX)
        {
            maxX = minX;
        }
        
        return Math.Clamp(parentX + x, minX, maxX);
    }

    public float CalculateY(float parentY, float parentHeight, float selfHeight)
    {
        var y = YConstraint?.Calculate(parentY, parentHeight, selfHeight) ?? parentY;
        var minY = MinYConstraint?.Calculate(parentY, parentHeight, selfHeight) ?? parentY;
        var maxY = MaxYConstraint?.Calculate(parentY, parentHeight, selfHeight) ?? parentY + parentHeight;
        
        if (minY > maxY)
        {
            maxY = minY;
        }
        
        return Math.Clamp(parentY + y, minY, maxY);
    }

    /// <summary>
    /// Size constraints get zero for parent position and self size, so only parentWidth matters.
    /// With defaults and parent 500: width 10, min 0, max 500, result 10; a width constraint
    /// yielding 600 would be clamped to 500.
    /// </summary>
    public float CalculateWidth(float parentWidth)
    {
        var width = WidthConstraint?.Calculate(0, parentWidth, 0) ?? parentWidth;
        var minWidth = MinWidthConstraint?.Calculate(0, parentWidth, 0) ?? 0;
        var maxWidth = MaxWidthConstraint?.Calculate(0, parentWidth, 0) ?? parentWidth;
        
        if (minWidth > maxWidth)
        {
            maxWidth = minWidth;
        }
        
        return Math.Clamp(width, minWidth, maxWidth);
    }

    public float CalculateHeight(float parentHeight)
    {
        var height = HeightConstraint?.Calculate(0, parentHeight, 0) ?? parentHeight;
        var minHeight = MinHeightConstraint?.Calculate(0, parentHeight, 0) ?? 0;
        var maxHeight = MaxHeightConstraint?.Calculate(0, parentHeight, 0) ?? parentHeight;
        
        if (minHeight > maxHeight)
        {
            maxHeight = minHeight;
        }
        
        return Math.Clamp(height, minHeight, maxHeight);
    }
}
