using System.Numerics;
using System.Reflection;
using Cube.Assets;
using Cube.Assets.Providers;
using Cube.Core.Maths.Base;
using Cube.Framework;
using Cube.Framework.Components;
using Cube.Framework.Renderer;
using Cube.Graphics;
using Cube.Graphics.Driver;
using Cube.UI.Assets.Providers;
using Cube.UI.Assets.Types;
using Cube.UI.Common.Texting;

namespace Cube.UI.Tests;

/// <summary>
/// Fonts and styles loaded from files through the providers that <see cref="UserInterface" /> registers.
/// </summary>
public class AssetTests
{
    /// <summary>
    /// Running this before every test is harmless, because RegisterProvider and
    /// RegisterDefaultsFromAssembly skip asset types they already hold.
    /// </summary>
    public AssetTests()
    {
        GraphicsApi.GraphicsDriver = new GraphicsDriver { CurrentWindow = new Window { Viewport = new Viewport(Vector2.Zero, new Size(800, 600)) } };
        var camera = new Entity();
        camera.Components.Add(new CameraComponent());
        _ = new UserInterface(new World { Camera = camera }, new RecordingRenderer());
    }

    /// <summary>
    /// Console.Out is restored in finally, so a load that throws does not leave later tests writing
    /// into this StringWriter.
    /// </summary>
    private static string CaptureConsole(Action action)
    {
        var previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(previous);
        }

        return output.ToString();
    }

    [Fact]
    public void A_font_file_gives_a_glyph_for_each_character_an_atlas_and_metadata_that_later_loads_read_back()
    {
        // This is taken before BasePath moves to the temporary folder, so it still points at the
        // real assets folder.
        var shippedFont = Path.Combine(AssetManager.BasePath, "DefaultFont.ttf");
        // BasePath is static, so it is restored in finally; otherwise later tests would load from
        // a deleted folder.
        var basePath = AssetManager.BasePath;
        var folder = Directory.CreateTempSubdirectory();
        try
        {
            AssetManager.BasePath = folder.FullName;
            Directory.CreateDirectory(Path.Combine(folder.FullName, "fonts"));
            File.Copy(shippedFont, Path.Combine(folder.FullName, "fonts", "Test.ttf"));
            // Deleting an earlier run's debug image means the File.Exists check below proves that
            // this load wrote it; File.Delete does not throw when the file is absent.
            File.Delete("DEBUG_font_Test.png");

            var font = AssetManager.Load<Font>("fonts/Test.ttf");

            // The char set is read by reflection, so the test checks exactly the characters the
            // provider bakes.
            var charSet = (string)typeof(FontAssetProvider).GetField("CharSet", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
            Assert.All(charSet, c =>
            {
                var glyph = font.GetGlyph(c);
                Assert.True(glyph.Uv is { X: >= 0, Y: >= 0, Width: > 0, Height: > 0 });
                // UVs are fractions of the atlas; the 0.0001 slack allows for float rounding at
                // the atlas edge.
                Assert.True(glyph.Uv.X + glyph.Uv.Width <= 1.0001f && glyph.Uv.Y + glyph.Uv.Height <= 1.0001f);
                Assert.True(glyph.Size is { X: > 0, Y: > 0 } && glyph.Advance > 0 && glyph.LineHeight > 0);
            });
            var atlas = font.Atlas.Pixmap;
            // Four bytes per pixel: an Rgba8888 atlas of width × height pixels.
            Assert.Equal(atlas.Size.Width * atlas.Size.Height * 4, atlas.Data.Length);
            // Every fourth byte is alpha; one nonzero alpha shows that glyphs were actually drawn
            // into the atlas.
            Assert.Contains(atlas.Data.Where((_, index) => index % 4 == 3), alpha => alpha > 0);
            Assert.True(File.Exists("DEBUG_font_Test.png"));

            // A fresh AssetInfo reads the .meta file lazily, so it sees what the load wrote, not a
            // cached copy.
            var assetInfo = new AssetInfo(Path.Combine(folder.FullName, "fonts", "Test.ttf"));
            Assert.True(File.Exists(assetInfo.MetadataPath));
            // Each fallback (0, false, -1) differs from the expected value, so a missing key fails
            // the assertion.
            Assert.Equal((18, true, 0), (
                assetInfo.Metadata.GetValueAs("font.textSize", 0),
                assetInfo.Metadata.GetValueAs("font.antialias", false),
                assetInfo.Metadata.GetValueAs("font.padding", -1)));

            assetInfo.Metadata.SetValue("font.textSize", 36);
            assetInfo.Metadata.Save(assetInfo.MetadataPath, true);
            // Load builds a new AssetInfo, so the saved size of 36 is read and doubles the glyphs'
            // size.
            var larger = AssetManager.Load<Font>("fonts/Test.ttf");
            Assert.True(larger.GetGlyph('A').Advance > font.GetGlyph('A').Advance);
            Assert.True(larger.GetGlyph('A').Size.Y > font.GetGlyph('A').Size.Y);
        }
        finally
        {
            AssetManager.BasePath = basePath;
            folder.Delete(true);
        }
    }

    [Fact]
    public void A_font_path_without_a_file_logs_the_error_and_gives_null()
    {
        Font? font = null;
        // "Missing" appears without its extension, as AssetInfo.FileName strips it.
        var log = CaptureConsole(() => font = AssetManager.Load<Font>("fonts/Missing.ttf"));

        Assert.Null(font);
        Assert.Contains("Failed to load font: Missing", log);
    }

    [Fact]
    public void Glyphs_are_looked_up_in_the_char_set_and_text_is_measured_by_their_advances()
    {
        // The default font exists only because the constructor built a UserInterface; otherwise
        // GetDefault gives null.
        var font = AssetManager.GetDefault<Font>()!;

        // '€' is outside the char set: GetGlyph throws, TryGetGlyph reports false.
        Assert.Throws<KeyNotFoundException>(() => font.GetGlyph('€'));
        Assert.False(font.TryGetGlyph('€', out _));
        Assert.True(font.TryGetGlyph('A', out var glyph));
        Assert.Equal(glyph.Advance + font.GetGlyph('b').Advance, font.MeasureText("Ab"), 3);

        var text = new Text("Ab", font);
        Assert.Equal(font.MeasureText("Ab"), text.TextWidth());
        // The height is the largest line height of any glyph in the font, not only of 'A' and 'b'.
        Assert.Equal(font.GetGlyphs().Max(g => g.LineHeight), text.TextHeight());
    }

    [Fact]
    public void A_glyph_carries_every_field_to_its_contract_and_back()
    {
        // Every field has a distinct value, so two swapped fields in either conversion would fail.
        var glyph = new Glyph
        {
            Character = 'g', Uv = new Rect(0.1f, 0.2f, 0.3f, 0.4f), Size = new Vector3(5, 6, 0),
            Offset = new Vector3(7, 8, 0), Advance = 9, LineHeight = 10,
        };

        var contract = glyph.ToContract();
        Assert.Equal(('g', 0.1f, 0.2f, 0.3f, 0.4f, 5f, 6f, 7f, 8f, 9f, 10f), (contract.Character,
            contract.UvX, contract.UvY, contract.UvWidth, contract.UvHeight, contract.SizeX, contract.SizeY,
            contract.OffsetX, contract.OffsetY, contract.Advance, contract.LineHeight));

        var back = Glyph.ToDomain(contract);
        Assert.Equal((glyph.Character, glyph.Uv, glyph.Size, glyph.Offset, glyph.Advance, glyph.LineHeight),
            (back.Character, back.Uv, back.Size, back.Offset, back.Advance, back.LineHeight));
    }

    [Fact]
    public void A_style_file_gives_a_style()
    {
        Style? style = null;
        var log = CaptureConsole(() => style = AssetManager.Load<Style>("menu.style"));

        Assert.NotNull(style);
        Assert.Contains("Hello from StyleAssetProvider!", log);
    }
}
