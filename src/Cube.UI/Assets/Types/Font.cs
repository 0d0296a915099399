/*
 * Holds a font atlas texture and a character-to-glyph table, and answers glyph lookups and text
 * widths from them; GetGlyph throws KeyNotFoundException for a missing character, while
 * TryGetGlyph reports it instead.
 */
using System.Diagnostics.CodeAnalysis;
using Cube.Framework.Common.Ui;
using Cube.GameSystems.BaseAssets;
using ZLinq;

namespace Cube.UI.Assets.Types;

public sealed class Font : IFont
{
	public Texture2D Atlas { get; }
	private readonly Dictionary<char, IGlyph> _glyphs;

	public Font(Texture2D atlas, Dictionary<char, IGlyph> glyphs)
	{
		ArgumentNullException.ThrowIfNull(atlas, nameof(atlas));

		Atlas = atlas;
		_glyphs = glyphs;
	}

	public IGlyph GetGlyph(char c)
	{
		if (_glyphs.TryGetValue(c, out var glyph))
			return glyph;

		throw new KeyNotFoundException($"Glyph '{c}' not found in font.");
	}

	public bool TryGetGlyph(char c, [MaybeNullWhen(false)] out IGlyph glyph) => _glyphs.TryGetValue(c, out glyph);

	public IEnumerable<IGlyph> GetGlyphs() => _glyphs.Select(glyph => glyph.Value);

	/// <summary>
	/// Sums advances with no kerning: advances 6, 7 and 6 give 19, an empty span gives 0, and any
	/// character missing from the table throws.
	/// </summary>
	public float MeasureText(ReadOnlySpan<char> value)
	{
		// Sum up the advances of all glyphs in the text
		return value.AsValueEnumerable().Sum(c => GetGlyph(c).Advance);
	}
}
