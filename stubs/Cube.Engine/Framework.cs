// A stand-in for the Cube engine's framework: the renderer, the world and its camera, and the UI contracts
// that Cube.UI implements. RecordingRenderer draws nothing: it keeps what each draw had in force.
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using Cube.Core.Driver.Graphics.Enums;
using Cube.Core.Driver.Graphics.LowLevel.Buffers;
using Cube.Core.Maths.Base;
using Cube.Framework.Enums;
using Cube.GameSystems.BaseAssets;
using Cube.Graphics;
using Cube.Graphics.Models;

namespace Cube.Framework.Common.Ui
{
    public interface IGlyph
    {
        char Character { get; }
        Rect Uv { get; }
        Vector3 Size { get; }
        Vector3 Offset { get; }
        float Advance { get; }
        float LineHeight { get; }
    }

    public interface IFont
    {
        Texture2D Atlas { get; }

        IGlyph GetGlyph(char c);

        bool TryGetGlyph(char c, [MaybeNullWhen(false)] out IGlyph glyph);

        IEnumerable<IGlyph> GetGlyphs();

        float MeasureText(ReadOnlySpan<char> value);
    }

    /// <summary>
    /// The UI that the engine creates and then updates and renders every frame.
    /// </summary>
    public interface IUserInterface : IDisposable
    {
        void Update(float deltaTime);

        void Render();
    }
}

namespace Cube.Framework.Enums
{
    public enum ProjectionMode
    {
        Perspective,
        Orthographic,
    }
}

namespace Cube.Framework.Components
{
    public sealed class CameraComponent
    {
        public ProjectionMode ProjectionMode { get; set; } = ProjectionMode.Perspective;

        public Matrix4x4 ViewMatrix => Matrix4x4.Identity;

        /// <summary>
        /// An orthographic camera maps the window's pixels; a perspective one looks into the scene.
        /// </summary>
        public Matrix4x4 ProjectionMatrix
        {
            get
            {
                var size = GraphicsApi.GraphicsDriver?.CurrentWindow?.Viewport.Size ?? new Size(1, 1);
                return ProjectionMode == ProjectionMode.Orthographic
                    ? Matrix4x4.CreateOrthographicOffCenter(0, size.Width, size.Height, 0, -1000f, 1000f)
                    : Matrix4x4.CreatePerspectiveFieldOfView(MathF.PI / 3f, (float)size.Width / size.Height, 0.1f, 1000f);
            }
        }
    }
}

namespace Cube.Framework
{
    /// <summary>
    /// An object of the world, made of components.
    /// </summary>
    public sealed class Entity
    {
        public List<object> Components { get; } = [];

        public T? GetComponent<T>() where T : class => Components.OfType<T>().FirstOrDefault();
    }

    public interface IWorld
    {
        Entity? GetCamera();
    }

    /// <summary>
    /// A world that holds only its camera; the host sets it.
    /// </summary>
    public sealed class World : IWorld
    {
        public Entity? Camera { get; set; }

        public Entity? GetCamera() => Camera;
    }
}

namespace Cube.Framework.Renderer
{
    public interface IRenderer
    {
        void BeginFrame();
        void EndFrame();
        void SetProjection(Matrix4x4 projection);
        void SetView(Matrix4x4 view);
        IUniformBuffer? GetUniformBuffer(string name);
        void BindUniformBuffer(IUniformBuffer uniformBuffer);
        IUniformBuffer? GetActiveUniformBuffer();
        void BindShader(Shader shader);
        void SetShaderUniform<T>(string name, T value);
        void BindTexture(Texture2D? texture, TextureType textureType);
        void SetScissorArea(Rect area);
        void Draw(IPrimitive primitive, PrimitiveType primitiveType);
        void DrawInstanced(InstancedModel instancedModel, PrimitiveType primitiveType);
    }

    /// <summary>
    /// What was in force for one draw.
    /// </summary>
    public sealed record RecordedDraw(
        PrimitiveType PrimitiveType, Shader? Shader, Texture2D? Texture, Color4? Color,
        Matrix4x4 ModelMatrix, Vector2 UvOffset, Vector2 UvSize);

    /// <summary>
    /// A renderer that draws nothing and keeps, from the start of the frame, each draw, scissor area and projection.
    /// </summary>
    public sealed class RecordingRenderer : IRenderer
    {
        private readonly UniformBuffer _modelBuffer = new("Model");
        private readonly Dictionary<string, object?> _uniforms = [];
        private IUniformBuffer? _activeBuffer;
        private Shader? _shader;
        private Texture2D? _texture;

        public List<RecordedDraw> Draws { get; } = [];
        public List<Rect> ScissorAreas { get; } = [];
        public List<Matrix4x4> Projections { get; } = [];

        public void BeginFrame()
        {
            Draws.Clear();
            ScissorAreas.Clear();
            Projections.Clear();
        }

        public void EndFrame()
        {
        }

        public void SetProjection(Matrix4x4 projection) => Projections.Add(projection);

        public void SetView(Matrix4x4 view)
        {
        }

        public IUniformBuffer? GetUniformBuffer(string name) => name == _modelBuffer.Name ? _modelBuffer : null;

        public void BindUniformBuffer(IUniformBuffer uniformBuffer) => _activeBuffer = uniformBuffer;

        public IUniformBuffer? GetActiveUniformBuffer() => _activeBuffer;

        public void BindShader(Shader shader) => _shader = shader;

        public void SetShaderUniform<T>(string name, T value) => _uniforms[name] = value;

        public void BindTexture(Texture2D? texture, TextureType textureType) => _texture = texture;

        public void SetScissorArea(Rect area) => ScissorAreas.Add(area);

        public void Draw(IPrimitive primitive, PrimitiveType primitiveType) =>
            Record(primitiveType, _modelBuffer.Data.GetValueOrDefault("m_ModelMatrix"),
                Uniform<Vector2>("v_TextureCoordOffset"), Uniform<Vector2>("v_TexturePartSize"));

        public void DrawInstanced(InstancedModel instancedModel, PrimitiveType primitiveType)
        {
            foreach (var instance in instancedModel.Instances)
                Record(primitiveType, instance.ModelMatrix, instance.UvOffset, instance.UvScale);
        }

        private void Record(PrimitiveType primitiveType, Matrix4x4 model, Vector2 uvOffset, Vector2 uvSize) =>
            Draws.Add(new RecordedDraw(primitiveType, _shader, _texture,
                _uniforms.GetValueOrDefault("u_MaterialColor") as Color4?, model, uvOffset, uvSize));

        private T Uniform<T>(string name) where T : struct => _uniforms.GetValueOrDefault(name) as T? ?? default;
    }
}
