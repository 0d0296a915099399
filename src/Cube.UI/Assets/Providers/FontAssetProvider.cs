/*
 * Turns a TrueType or OpenType font asset into a bitmap glyph atlas and a per-character glyph
 * table. Load reads the size, padding and antialias settings from the asset metadata, and
 * EnsureMetadataInitialized fills in their defaults. RenderFont sizes a square-ish grid from the
 * largest measured character and draws each CharSet character into its own cell with SkiaSharp. It
 * then records each glyph's UV rectangle and offsets, and uploads the pixels as a texture.
 */
using System.Numerics;
using System.Runtime.InteropServices;
using Cube.Assets.MetadataHandling;
using Cube.Assets.Providers;
using Cube.Core.Driver.Graphics.LowLevel.Texture;
using Cube.Core.Logging;
using Cube.Core.Maths.Base;
using Cube.Core.Maths.Pixmap;
using Cube.Framework.Common.Ui;
using Cube.GameSystems.BaseAssets;
using Cube.UI.Assets.Types;

using SkiaSharp;

namespace Cube.UI.Assets.Providers;

public sealed class FontAssetProvider : IAssetProvider<Font>
{
	public List<string> SupportedExtensions =>
		[".ttf", ".otf"];

	public AssetMetaType AssetMetaType { get; } =
		AssetMetaType.AddCustomAssetMetaType("Font");

	private const string CharSet =
		"ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzß0123456789,;.:-_+=!@#$%^§&*()[]{}|\\'\"`°´^~<>?/ ÖÜÄöüäß²³";

	/// <summary>
	/// Metadata is saved only after rendering succeeds. On any exception the error is logged and
	/// null is returned despite the non-nullable return type, so callers must check for it.
	/// </summary>
	public Font Load(AssetInfo assetInfo)
	{
		try
		{
			var font = RenderFont(assetInfo);
			assetInfo.Metadata.Save(assetInfo.MetadataPath, true);

			return font;
		}
		catch (Exception exception)
		{
			Log.LogError<FontAssetProvider>(
				$"Failed to load font: {assetInfo.FileName}, Error: {exception.Message}", this);
			Log.LogDebug<FontAssetProvider>(
				$"StackTrace: {exception.StackTrace}", this);
			return null!;
		}
	}

	public bool EnsureMetadataInitialized(AssetInfo assetInfo)
	{
		// Returns true only when all three keys exist. Otherwise it writes defaults for all three,
		// replacing any that were present, and returns false.
		if (assetInfo.Metadata.ContainsKey("font.textSize") &&
		    assetInfo.Metadata.ContainsKey("font.antialias") &&
		    assetInfo.Metadata.ContainsKey("font.padding"))
			return true;

		assetInfo.Metadata.SetValue("font.textSize", 18);
		assetInfo.Metadata.SetValue("font.antialias", true);
		assetInfo.Metadata.SetValue("font.padding", 0);

		return false;
	}

	// ReSharper disable AccessToDisposedClosure

	private static Font RenderFont(AssetInfo assetInfo)
	{
		var typeface = LoadTypeface(assetInfo);
		var textSize = assetInfo.Metadata.GetValueAs("font.textSize", 18);
		var padding  = assetInfo.Metadata.GetValueAs("font.padding", 0);
		var antialias = assetInfo.Metadata.GetValueAs("font.antialias", true);

		using var paint = CreatePaint(antialias);
		using var font  = CreateFont(typeface, textSize, out var metrics);

		// Cell size must be known before the atlas is allocated, because the atlas dimensions are
		// whole multiples of it.
		var cellSize  = EstimateCellSize(font, padding);
		var atlasSize = CalculateAtlasSize(CharSet.Length, cellSize);

		var atlasImageInfo = new SKImageInfo(
			atlasSize.Width,
			atlasSize.Height,
			SKColorType.Rgba8888,
			SKAlphaType.Unpremul);
		var atlasBitmap = new SKBitmap(atlasImageInfo);

		using var canvas = new SKCanvas(atlasBitmap);
		canvas.Clear(SKColors.Transparent);

		var glyphs = RenderGlyphsToCanvas(canvas, font, paint, metrics, cellSize, atlasSize, padding);
		var texture = CreateTexture(atlasBitmap, assetInfo);
		return new Font(texture, glyphs);
	}

	private static SKTypeface LoadTypeface(AssetInfo assetInfo)
	{
		var data = SKData.CreateCopy(assetInfo.Data);
		return SKTypeface.FromData(data);
	}

	private static SKPaint CreatePaint(bool antialias) =>
		new SKPaint
		{
			IsAntialias = antialias,
			Color = SKColors.White,
		};

	private static SKFont CreateFont(SKTypeface typeface, float textSize, out SKFontMetrics metrics)
	{
		var font = new SKFont { Typeface = typeface, Size = textSize };
		font.GetFontMetrics(out metrics);

		return font;
	}

	private static Size EstimateCellSize(SKFont font, int padding)
	{
		float maxWidth = 0, maxHeight = 0;
		// Every CharSet character is measured, so the cell is the widest and the tallest ink
		// bounds seen, not necessarily one character's. The result is doubled to leave slack
		// around each glyph.
		foreach (var c in CharSet)
		{
			font.MeasureText(c.ToString(), out var bounds);
			maxWidth = Math.Max(bounds.Width, maxWidth);
			maxHeight = Math.Max(bounds.Height, maxHeight);
		}

		return new Size(maxWidth * 2, maxHeight * 2);
	}

	private static Size CalculateAtlasSize(int charCount, Size cellSize)
	{
		// For 95 characters, ceil(sqrt(95)) = 10 cells per row and (95 + 9) / 10 = 10 rows; for
		// 101 characters it is 11 per row and 10 rows, so the last row may be partly empty.
		var  cellsPerRow = (int) Math.Ceiling(Math.Sqrt(charCount));
		var  rows        = (charCount + cellsPerRow - 1) / cellsPerRow;
		return new Size(cellsPerRow * cellSize.Width, rows * cellSize.Height);
	}

	// ReSharper disable once TooManyArguments
	private static Dictionary<char, IGlyph> RenderGlyphsToCanvas(
		SKCanvas canvas, SKFont font, SKPaint paint, SKFontMetrics metrics, Size cellSize, Size atlasSize,
		int padding)
	{
		Dictionary<char, IGlyph> glyphs = [];

		// The row width is recovered from the atlas, which CalculateAtlasSize built as an exact
		// multiple of the cell width.
		var cellsPerRow   = atlasSize.Width / cellSize.Width;
		var contentWidth  = cellSize.Width  - padding * 2;
		var contentHeight = cellSize.Height - padding * 2;

		for (var index = 0; index < CharSet.Length; index++)
		{
			var c    = CharSet[index];
			var text = c.ToString();

			var cellX = index % cellsPerRow;
			var cellY = index / cellsPerRow;
			var startX = cellX * cellSize.Width;
			var startY = cellY * cellSize.Height;

			// Measure the text advance
			var advance = font.MeasureText(text, out var bounds);
			// Center the glyph horizontally within padded cell
			var x = startX + padding + (contentWidth  - bounds.Width) / 2 - bounds.Left;
			// SkiaSharp's Descent is positive below the baseline, so the baseline is placed
			// Descent above the bottom of the padded content area, keeping descenders inside the
			// cell.
			var y = startY + padding + (contentHeight - metrics.Descent); // Baseline

			// Draw the glyph
			canvas.DrawText(text, x, y, font, paint);

			// Calculate UV
			var uv = CalculateUv(startX, startY, cellSize, atlasSize);
			// The pixel origin of the cell is passed in, not its grid index.
			var charOffset = CalculateCharOffset(bounds, cellSize);

			glyphs[c] = new Glyph
			{
				Character = c,
				Uv = uv,
				Size = new Vector3(
					cellSize.Width - padding, cellSize.Height - padding, 0),
				Offset = new Vector3(charOffset.X, -charOffset.Y, 0),
				Advance = advance,
				LineHeight = metrics.CapHeight + metrics.Descent
			};
		}

		return glyphs;
	}

	private static Vector2 CalculateCharOffset(SKRect bounds, Size cellSize)
	{
		var offsetX = bounds.Width / 2 - cellSize.Width / 2f + bounds.Left;
		var offsetY = cellSize.Height / 2f;

		return new Vector2(offsetX, offsetY);
	}

	private static Rect CalculateUv(int cellX, int cellY, Size cellSize, Size atlasSize)
	{
		var u      = (float)cellX                     / atlasSize.Width;
		// V is flipped to a bottom-left origin using the cell's bottom edge. For example, with a
		// 200-pixel-tall atlas, a cell at pixel row 0 that is 20 pixels tall gets v = 1 - 20/200 =
		// 0.9.
		var v      = 1.0f - (float)(cellY + cellSize.Height) / atlasSize.Height;
		var width  = (float)cellSize.Width            / atlasSize.Width;
		var height = (float)cellSize.Height           / atlasSize.Height;

		return new Rect(u, v, width, height);
	}

	private static Texture2D CreateTexture(SKBitmap atlasBitmap, AssetInfo assetInfo)
	{
		// The byte count assumes 4 bytes per pixel, which matches the Rgba8888 format the atlas
		// bitmap was created with.
		var bufferSize      = atlasBitmap.Width * atlasBitmap.Height * 4;
		var pixelBuffer = new byte[bufferSize];
		var ptrToFirstPixel = atlasBitmap.GetPixels();
		Marshal.Copy(ptrToFirstPixel, pixelBuffer, 0, bufferSize);

		var pixmap = new Pixmap(new Size(atlasBitmap.Width, atlasBitmap.Height),
			pixelBuffer, PixelFormatDescriptor.Rgba8888);
		var texture = new Texture2D(pixmap, true, false);
		// Nearest filtering keeps the rasterized glyph pixels from blending with neighbouring
		// cells when sampled.
		texture.Internal.SetTextureFilter(TextureFilter.Nearest);

		DumpAtlasDebugImage(atlasBitmap, assetInfo.PathWithoutExtension);

		return texture;
	}

	private static void DumpAtlasDebugImage(SKBitmap bitmap, string pathWithoutExtension)
	{
		using var image = SKImage.FromBitmap(bitmap);
		using var data  = image.Encode(SKEncodedImageFormat.Png, 100);
		// The PNG is written to the current working directory on every load. It is named after the
		// asset's file name, and OpenWrite overwrites an existing file of that name.
		using var stream = File.OpenWrite(
			$"DEBUG_font_{Path.GetFileName(pathWithoutExtension)}.png");
		data.SaveTo(stream);
	}

	// ReSharper enable AccessToDisposedClosure
}
