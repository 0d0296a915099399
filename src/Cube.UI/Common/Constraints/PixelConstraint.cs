/*
 * Returns one fixed value, given at construction, whatever the parent position and sizes are.
 */
namespace Cube.UI.Common.Constraints;

public sealed record PixelConstraint : IConstraint
{
    private readonly float _size;

    public PixelConstraint(float size)
    {
        _size = size;
    }

    public float Calculate(float parentPosition, float parentSize, float selfSize)
    {
        return _size;
    }
}
