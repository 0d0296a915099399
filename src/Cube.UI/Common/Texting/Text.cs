/*
 * Pairs a string with the font that measures it; without a given font it uses the default Font
 * asset, and it throws if there is none.
 */
using Cube.Assets;
using Cube.Framework.Common.Ui;
using Cube.UI.Assets.Types;
using System.Linq;

namespace Cube.UI.Common.Texting;

public record Text
{
    public static Text Empty { get; } = new(string.Empty);

    public Guid Id { get; }
    public IFont Font { get; set; }
    public string Value { get; set; }

    public int Length => Value.Length;

    public Text(string value, IFont? font = null)
    {
        Font = font ?? AssetManager.GetDefault<Font>() ?? throw new InvalidOperationException("No default font found.");
        Value = value;

        Id = Guid.NewGuid();
    }

    public float TextWidth()
    {
        return Font.MeasureText(Value.AsSpan());
    }

    public float TextHeight()
    {
        var glyphs = Font.GetGlyphs();
        // The height is the tallest line height across all of the font's glyphs, not only those in
        // Value.
        return glyphs.Max(g => g.LineHeight);
    }
}
