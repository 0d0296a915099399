// A stand-in for the Cube engine's graphics: the window, textures, shaders and meshes that Cube.UI calls.
// Nothing here talks to a GPU: textures keep their pixels, shaders their path, meshes nothing.
using System.Numerics;
using Cube.Core.Driver.Graphics.LowLevel.Texture;
using Cube.Core.Maths.Base;
using Cube.Core.Maths.Pixmap;
using Cube.Graphics.Driver;

namespace Cube.Graphics
{
    public static class GraphicsApi
    {
        /// <summary>
        /// The driver with the window that the game runs in; the host sets it.
        /// </summary>
        public static GraphicsDriver? GraphicsDriver { get; set; }
    }
}

namespace Cube.Graphics.Driver
{
    public sealed class GraphicsDriver
    {
        public Window? CurrentWindow { get; set; }
    }

    public sealed class Window
    {
        public required Viewport Viewport { get; set; }
    }

    public sealed record Viewport(Vector2 Position, Size Size)
    {
        public int Height => Size.Height;
    }
}

namespace Cube.Graphics.Windows.Events
{
    /// <summary>
    /// Raised when the window's viewport changes; <see cref="Data" /> is the new viewport.
    /// </summary>
    public sealed record ViewportResized(Viewport Data);
}

namespace Cube.Core.Driver.Graphics.LowLevel.Texture
{
    public enum TextureFilter
    {
        Nearest,
        Linear,
    }

    /// <summary>
    /// The driver's side of a texture.
    /// </summary>
    public sealed class TextureHandle
    {
        public TextureFilter Filter { get; private set; }

        public void SetTextureFilter(TextureFilter filter) => Filter = filter;
    }
}

namespace Cube.Core.Driver.Graphics.LowLevel.Buffers
{
    public interface IUniformBuffer
    {
        string Name { get; }

        void SetUniformData(string name, Matrix4x4 value);
    }

    /// <summary>
    /// A uniform buffer that keeps the values set in it.
    /// </summary>
    public sealed class UniformBuffer(string name) : IUniformBuffer
    {
        public string Name { get; } = name;
        public Dictionary<string, Matrix4x4> Data { get; } = [];

        public void SetUniformData(string name, Matrix4x4 value) => Data[name] = value;
    }
}

namespace Cube.Core.Driver.Graphics.Enums
{
    public enum PrimitiveType
    {
        Triangles,
        TriangleStrip,
    }

    public enum TextureType
    {
        TwoD,
        Texture2D = TwoD,
    }
}

namespace Cube.Graphics.Models
{
    public interface IPrimitive;

    public interface IMesh : IPrimitive;

    public struct InstanceData
    {
        public Guid Id { get; set; }
        public Matrix4x4 ModelMatrix { get; set; }
        public Vector2 UvOffset { get; set; }
        public Vector2 UvScale { get; set; }
    }

    /// <summary>
    /// A quad drawn once for each of its instances.
    /// </summary>
    public sealed class InstancedModel
    {
        public static InstancedModel DefaultQuad => new();

        public List<InstanceData> Instances { get; } = [];

        public void RemoveAllInstances() => Instances.Clear();

        public void AddInstance(InstanceData instance) => Instances.Add(instance);

        /// <summary>
        /// Uploads the instances to the GPU; there is none here.
        /// </summary>
        public void BufferRefresh(int count)
        {
        }
    }
}

namespace Cube.Graphics.Models.Shapes
{
    public sealed class QuadMesh : Models.IMesh
    {
        public QuadMesh(bool centered)
        {
        }
    }
}

namespace Cube.GameSystems.BaseAssets
{
    public sealed class Texture2D
    {
        public Texture2D(Pixmap pixmap, bool generateMipmaps, bool flipVertically) => Pixmap = pixmap;

        public Pixmap Pixmap { get; }
        public TextureHandle Internal { get; } = new();
    }

    public sealed class Shader(string path)
    {
        public string Path { get; } = path;
    }

    public sealed class Sprite
    {
        public Texture2D? Texture { get; init; }
    }
}
