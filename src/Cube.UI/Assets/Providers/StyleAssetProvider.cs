/*
 * Registers a Style asset type for .ui, .style and .ux files. Loading only logs a message and
 * returns a new, empty Style without reading the asset. Metadata is always reported as
 * initialized.
 */
using Cube.Assets.MetadataHandling;
using Cube.Assets.Providers;
using Cube.Core.Logging;
using Cube.UI.Assets.Types;

namespace Cube.UI.Assets.Providers;

public sealed class StyleAssetProvider : IAssetProvider<Style>
{
	public List<string> SupportedExtensions { get; } = [".ui", ".style", ".ux"]; 

	public AssetMetaType AssetMetaType { get; } =
		AssetMetaType.AddCustomAssetMetaType("Style");

	public Style Load(AssetInfo assetInfo)
	{
		Log.LogInfo<StyleAssetProvider>("Hello from StyleAssetProvider!", this);

		return new Style();
	}

	public bool EnsureMetadataInitialized(AssetInfo assetInfo) => true;
}
