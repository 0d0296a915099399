/*
 * Declares an empty Style type with no members or behavior.
 */
namespace Cube.UI.Assets.Types;

public sealed class Style
{
}
