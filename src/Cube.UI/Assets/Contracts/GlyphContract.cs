namespace Cube.UI.Assets.Contracts;

/// <summary>
/// Represents a glyph in a font atlas.
/// </summary>
public sealed class GlyphContract
{
    /// <summary>
    /// Gets or sets the character represented by this glyph.
    /// </summary>
    public char Character { get; set; }

    /// The X coordinate in the atlas.
    public float UvX { get; set; }

    /// The Y coordinate in the atlas.
    public float UvY { get; set; }

    /// The width of the glyphs region in the atlas. 
    public float UvWidth { get; set; }

    /// Represents the height of the glyph's bounding box in the UV coordinate space of a texture.
    public float UvHeight { get; set; }

    /// Represents the width, in pixels, of the glyph on the screen (with letterSpacing already applied).
    public float SizeX { get; set; }

    /// Represents the height, in pixels, of the glyph on the screen.
    public float SizeY { get; set; }

    /// Represents the horizontal offset, in pixels.
    /// This value is used to shift the glyph’s drawing position along the X axis, usually to accommodate spacing between characters.
    /// In most cases, it is simply half of the glyph's width, used to center the glyph.
    public float OffsetX { get; set; }

    /// Represents the vertical offset, in pixels.
    /// This value is used to shift the glyph’s drawing position along the Y axis.
    /// In most cases, it is simply half of the glyph's height, used to center the glyph.
    public float OffsetY { get; set; }

    /// Represents the horizontal advance, in pixels.
    /// This indicates how much the virtual drawing cursor should move horizontally after rendering the glyph.
    public float Advance { get; set; }

    /// Gets or sets the line height value in pixels, defining the vertical space between lines of text.
    public float LineHeight { get; set; }
}
