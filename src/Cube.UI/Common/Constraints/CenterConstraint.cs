/*
 * Returns the offset that centers an element: parent 100 and self 40 give 30.
 */
namespace Cube.UI.Common.Constraints;

public sealed record CenterConstraint : IConstraint
{
    public float Calculate(float parentPosition, float parentSize, float selfSize)
    {
        return (parentSize - selfSize) / 2f;
    }
}
