/*
 * Returns a percentage of the parent size: factor 25 is stored as 0.25, so parent 200 gives 50.
 */
namespace Cube.UI.Common.Constraints;

public sealed record RelativeConstraint : IConstraint
{
    private readonly float _factor;

    public RelativeConstraint(int factor)
    {
        _factor = factor / 100f;
    }

    public float Calculate(float parentPosition, float parentSize, float selfSize)
    {
        return (parentSize * _factor);
    }
}
