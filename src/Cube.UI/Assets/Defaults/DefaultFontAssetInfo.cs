/*
 * Describes the built-in font asset as a fixed, in-memory record whose paths all derive from
 * AssetManager.BasePath, named "DefaultFont" with a ".ttf" extension.
 */
using Cube.Assets;
using Cube.Assets.Common;
using Cube.Assets.Providers;
using Cube.UI.Assets.Types;

namespace Cube.UI.Assets.Defaults;

internal sealed partial record DefaultFontAssetInfo : AssetInfo, IDefaultAssetInfo<Font>
{
    #region

    /// <summary>
    /// Record equality compares this type, so only other DefaultFontAssetInfo instances can be
    /// equal.
    /// </summary>
    protected override Type EqualityContract => typeof(DefaultFontAssetInfo);

    #endregion

    #region IAssetInfo<Font> members

    public string Extension => ".ttf";

    public string DirectoryName => AssetManager.BasePath;

    public string RelativePath => AssetManager.BasePath;

    /// <summary>
    /// With BasePath "Assets", this yields "Assets/DefaultFont".
    /// </summary>
    public string PathWithoutExtension => AssetManager.BasePath + "/DefaultFont";

    public string FileName => "DefaultFont";

    public bool IsInMemoryOnly => true;

    #endregion

    #region IDefaultAssetInfo<Font> members

    /// <summary>
    /// Reuses FileName so both names stay "DefaultFont".
    /// </summary>
    public string DefaultAssetName => FileName;

    #endregion
}
