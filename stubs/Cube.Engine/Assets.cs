// A stand-in for the Cube engine's asset system: providers found in an assembly, asset infos for files under
// BasePath with their metadata in a plain file beside them, and default assets. Only what Cube.UI calls.
using System.Globalization;
using System.Reflection;
using Cube.Assets.Common;
using Cube.Assets.MetadataHandling;
using Cube.Assets.Providers;
using Cube.GameSystems.BaseAssets;

namespace Cube.Assets
{
    public static class AssetManager
    {
        private static readonly Dictionary<Type, object> Providers = [];

        /// <summary>
        /// The folder that asset paths start from: by default an "assets" folder beside the running program.
        /// </summary>
        public static string BasePath { get; set; } = Path.Combine(AppContext.BaseDirectory, "assets");

        /// <summary>
        /// Registers every asset provider of the assembly, once for each asset type.
        /// </summary>
        public static void RegisterProvider(Assembly assembly)
        {
            foreach (var (assetType, provider) in FindImplementations(assembly, typeof(IAssetProvider<>)))
                if (!Providers.ContainsKey(assetType))
                    Providers[assetType] = Activator.CreateInstance(provider, true)!;
        }

        public static IAssetProvider<T> GetProvider<T>() =>
            Providers.TryGetValue(typeof(T), out var provider)
                ? (IAssetProvider<T>)provider
                : throw new InvalidOperationException($"No asset provider registered for {typeof(T).Name}.");

        /// <summary>
        /// Loads the asset at <paramref name="path" /> under <see cref="BasePath" />. There being no renderer,
        /// a shader is not read: it only names its path.
        /// </summary>
        public static T Load<T>(string path)
        {
            var fullPath = Path.Combine(BasePath, path);
            if (typeof(T) == typeof(Shader))
                return (T)(object)new Shader(fullPath);

            var provider = GetProvider<T>();
            var assetInfo = new AssetInfo(fullPath);
            provider.EnsureMetadataInitialized(assetInfo);
            return provider.Load(assetInfo);
        }

        public static T? GetDefault<T>() => DefaultAssetRegistry.Get<T>();

        internal static IEnumerable<(Type AssetType, Type Implementation)> FindImplementations(
            Assembly assembly, Type genericInterface) =>
            from type in assembly.GetTypes()
            where !type.IsAbstract && !type.IsInterface
            from contract in type.GetInterfaces()
            where contract.IsGenericType && contract.GetGenericTypeDefinition() == genericInterface
            select (contract.GetGenericArguments()[0], type);
    }
}

namespace Cube.Assets.Common
{
    public interface IDefaultAssetInfo : IAssetInfo
    {
        void Load();
    }

    /// <summary>
    /// An asset that the module ships and loads itself.
    /// </summary>
    public interface IDefaultAssetInfo<out T> : IDefaultAssetInfo
    {
        T? Asset { get; }
    }

    public static class DefaultAssetRegistry
    {
        private static readonly Dictionary<Type, IDefaultAssetInfo> Defaults = [];

        /// <summary>
        /// Creates and loads each default asset of the assembly; one already registered stays in place.
        /// </summary>
        public static void RegisterDefaultsFromAssembly(Assembly assembly)
        {
            foreach (var (assetType, implementation) in AssetManager.FindImplementations(assembly, typeof(IDefaultAssetInfo<>)))
            {
                if (Defaults.ContainsKey(assetType))
                    continue;

                var defaultAsset = (IDefaultAssetInfo)Activator.CreateInstance(implementation, true)!;
                defaultAsset.Load();
                Defaults[assetType] = defaultAsset;
            }
        }

        internal static T? Get<T>() =>
            Defaults.TryGetValue(typeof(T), out var defaultAsset) ? ((IDefaultAssetInfo<T>)defaultAsset).Asset : default;
    }
}

namespace Cube.Assets.Providers
{
    public interface IAssetProvider<T>
    {
        bool EnsureMetadataInitialized(AssetInfo assetInfo);

        T Load(AssetInfo assetInfo);
    }

    /// <summary>
    /// The path members of an asset info that says itself where its asset lies, such as a default asset.
    /// </summary>
    public interface IAssetInfo
    {
        string FileName { get; }
        string PathWithoutExtension { get; }
        string Extension { get; }
    }

    /// <summary>
    /// An asset file: its names, its bytes and its metadata.
    /// </summary>
    public record AssetInfo
    {
        private readonly string _path = string.Empty;
        private AssetMetadata? _metadata;

        protected AssetInfo()
        {
        }

        public AssetInfo(string path) => _path = path;

        private string FilePath => this is IAssetInfo own ? own.PathWithoutExtension + own.Extension : _path;

        public string FileName => this is IAssetInfo own ? own.FileName : Path.GetFileNameWithoutExtension(_path);

        public string PathWithoutExtension =>
            this is IAssetInfo own ? own.PathWithoutExtension : Path.ChangeExtension(_path, null);

        public string MetadataPath => FilePath + ".meta";

        public byte[] Data => File.ReadAllBytes(FilePath);

        public AssetMetadata Metadata => _metadata ??= AssetMetadata.Read(MetadataPath);
    }
}

namespace Cube.Assets.MetadataHandling
{
    public sealed record AssetMetaType(string Name)
    {
        public static AssetMetaType AddCustomAssetMetaType(string name) => new(name);
    }

    /// <summary>
    /// An asset's settings, kept as "key=value" lines.
    /// </summary>
    public sealed class AssetMetadata
    {
        private readonly Dictionary<string, string> _values = [];

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public void SetValue<T>(string key, T value) => _values[key] = Convert.ToString(value, CultureInfo.InvariantCulture)!;

        public T GetValueAs<T>(string key, T fallback) =>
            _values.TryGetValue(key, out var value)
                ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture)
                : fallback;

        public void Save(string path, bool overwrite)
        {
            if (overwrite || !File.Exists(path))
                File.WriteAllLines(path, _values.Select(pair => $"{pair.Key}={pair.Value}"));
        }

        internal static AssetMetadata Read(string path)
        {
            var metadata = new AssetMetadata();
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                    if (line.Split('=', 2) is [var key, var value])
                        metadata._values[key] = value;

            return metadata;
        }
    }
}
