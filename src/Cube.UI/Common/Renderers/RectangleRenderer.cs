/*
 * Draws one styled rectangle: after checking that the active uniform buffer is Model, it writes a
 * model matrix that fits the mesh to the area, sets color and corner-radius uniforms from the
 * style, binds any background texture and draws a triangle strip.
 */
using Cube.Core.Driver.Graphics.Enums;
using Cube.Core.Logging;
using System.Numerics;
using Cube.Core.Driver.Graphics.LowLevel.Buffers;
using Cube.Core.Driver.Graphics.LowLevel.Texture;
using Cube.Core.Maths.Base;
using Cube.Framework.Renderer;
using Cube.UI.Common.Styles;
using Cube.GameSystems.BaseAssets;
using Cube.Graphics.Models;

namespace Cube.UI.Common.Renderers;

internal static class RectangleRenderer
{
    public static void Render(Size size, Vector3 position, IUiStyleRules currentStyleRule, IPrimitive mesh, Shader shader, IRenderer renderer)
    {
        var uniformBuffer = renderer.GetActiveUniformBuffer();
        // The name match is case-insensitive; with no active buffer or a differently named one, an
        // error is logged and nothing is drawn.
        if (uniformBuffer == null || !uniformBuffer.Name.Equals("Model", StringComparison.OrdinalIgnoreCase))
        {
            Log.LogError("Uniform buffer 'Model' not found.", nameof(TextRenderer));
            return;
        }

        renderer.BindShader(shader);

        // Model matrix
        var trans = size / 2;
        // Scale is applied before translation, so a mesh spanning -0.5 to 0.5 ends with its min
        // corner at position; e.g. size 200x50 at (10,20) gives a center of (110,45).
        var modelMatrix = Matrix4x4.CreateScale((Vector3) size) * Matrix4x4.CreateTranslation(position + (Vector3) trans);
        uniformBuffer.SetUniformData("m_ModelMatrix", modelMatrix);

        renderer.SetShaderUniform("v_TextureCoordOffset", Vector2.Zero);
        renderer.SetShaderUniform("v_TexturePartSize", Vector2.Zero);
        renderer.SetShaderUniform("v_MaterialTextureTiling", Vector2.Zero);

        renderer.SetShaderUniform("u_MaterialColor", currentStyleRule.BackgroundColor);
        renderer.SetShaderUniform("u_BorderRadius", currentStyleRule.BorderRadius);
        renderer.BindTexture(currentStyleRule.BackgroundImage?.Texture, TextureType.TwoD);

        renderer.Draw(mesh, PrimitiveType.TriangleStrip);
    }
}
