/*
 * Computes one layout value from the parent's position and size and the element's own size.
 */
namespace Cube.UI.Common.Constraints;

public interface IConstraint
{
    float Calculate(float parentPosition, float parentSize, float selfSize);
}
