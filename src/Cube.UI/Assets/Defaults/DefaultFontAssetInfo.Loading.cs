/*
 * Loads the default font through the font asset provider, initializing its metadata first, then
 * sets the atlas texture to linear filtering. The static flag makes later Load calls return early,
 * and GetAsset throws until Asset has been set.
 */
using Cube.Assets;
using Cube.Assets.Common;
using Cube.Assets.Providers;
using Cube.Core.Driver.Graphics.LowLevel.Texture;
using Cube.UI.Assets.Types;

namespace Cube.UI.Assets.Defaults;

internal sealed partial record DefaultFontAssetInfo : AssetInfo, IDefaultAssetInfo<Font>
{
    /// <summary>
    /// Static, so it is shared by every instance of this record.
    /// </summary>
    private static bool loaded;

    public Font? Asset { get; private set; }

    public void Load()
    {
        if (loaded)
        {
            return;
        }

        var provider = AssetManager.GetProvider<Font>();
        provider.EnsureMetadataInitialized(this);

        // A null result throws before the flag is set, so a later Load call tries again.
        Asset = provider.Load(this) ?? throw new InvalidDataException("Default font could not be loaded.");

        loaded = true;

        Asset.Atlas.Internal.SetTextureFilter(TextureFilter.Linear);
    }

    public Font GetAsset()
        => Asset ?? throw new InvalidOperationException("The default font asset is not loaded.");
}
