/*
 * Lays out a Text string glyph by glyph and draws it with the font atlas, either one draw call per
 * glyph or as a single instanced draw. Both paths walk a pen the same way: newline returns X to
 * the start and moves Y down one scaled line, tab advances four scaled space widths, a space only
 * advances, and every other glyph becomes a scaled quad placed by its offset. Both need an active
 * uniform buffer named Model and a font containing 'A' and, for tabs, a space.
 */
using Cube.Core.Driver.Graphics.LowLevel.Buffers;
using Cube.Core.Driver.Graphics.LowLevel.Texture;
using Cube.Core.Maths.Base;
using Cube.Core.Driver.Graphics.Enums;
using Cube.Core.Logging;
using Cube.Graphics.Models;
using Cube.Framework.Renderer;
using Cube.UI.Common.Texting;
using System.Numerics;
using Cube.GameSystems.BaseAssets;
using Cube.UI.Common.Styles;

namespace Cube.UI.Common.Renderers;

internal static class TextRenderer
{
	public static void Render(
		Text text,
		Vector3 position,
		IMesh mesh,
		IUiStyleRules currentStyleRule,
		Shader shader,
		IRenderer renderer
	)
	{
		var uniformBuffer = renderer.GetActiveUniformBuffer();
		if (uniformBuffer == null || !uniformBuffer.Name.Equals("Model", System.StringComparison.OrdinalIgnoreCase))
		{
			Log.LogError("Uniform buffer 'Model' not found.", nameof(TextRenderer));
			return;
		}
		
		// Bind shader for text rendering
		renderer.BindShader(shader);
		renderer.SetShaderUniform(
			"v_MaterialTextureTiling",
			Vector2.Zero
		);
		renderer.SetShaderUniform("u_MaterialColor", currentStyleRule.TextColor);
		
		// Bind font atlas texture
		renderer.BindTexture(text.Font.Atlas, TextureType.Texture2D);
		
		Vector3 textPosition = position; // Starting position for text
		
		// Backup origin
		Vector3 origin = textPosition;
		
		// Line spacing is the line height of 'A' plus 5, scaled at each line break; e.g. line
		// height 20 at scale 2 moves Y by 50.
		float lineHeight = (text.Font.GetGlyph('A').LineHeight) + 5;
		foreach (char c in text.Value)
		{
			var scale = currentStyleRule.FontScale;
			// 특수 문자 처리
			if (c == '\n')
			{
				textPosition.X = origin.X;
				textPosition.Y += lineHeight * scale;
				continue;
			}

			if (c == '\t')
			{
				var space = text.Font.GetGlyph(' ');
				textPosition.X += 4 * (space.Advance * scale);
				continue;
			}

			var glyph = text.Font.GetGlyph(c);
			var uv = glyph.Uv;

			if (c != ' ')
			{
				// The quad center is pen plus scaled offset plus half the scaled size; e.g. size
				// (10,10), offset (1,3) and scale 2 give pen + (12,16).
				Vector3 halfSize = glyph.Size * scale / 2f;
				Vector3 finalPosition = textPosition + glyph.Offset * scale + halfSize;

				Matrix4x4 model = Matrix4x4.CreateScale(glyph.Size * scale) * Matrix4x4.CreateTranslation(finalPosition);
                uniformBuffer.SetUniformData("m_ModelMatrix", model);
				renderer.SetShaderUniform("v_TextureCoordOffset", uv.ToPosition());
				renderer.SetShaderUniform("v_TexturePartSize", uv.ToSizeVector());
				
				renderer.Draw(mesh, PrimitiveType.Triangles);
			}

			// x 좌표만 advance만큼 이동
			textPosition.X += glyph.Advance * scale;
		}
	}
	
	public static void RenderInstanced(
		InstancedModel instancedModel, 
		Shader instanceShader,
		Text text,
		Vector3 position,
		bool rebuild,
		IUiStyleRules currentStyleRule,
		IRenderer renderer
	)
	{
		// Instances are rebuilt only when asked; otherwise the instances already in instancedModel
		// are drawn again, so the caller must pass rebuild true whenever text, font, scale or
		// position changes.
		if (rebuild)
		{
			instancedModel.RemoveAllInstances();
			
			Vector3 textPosition = position; // Starting position for text
		
			// Backup origin
			Vector3 origin = textPosition;
		
			float lineHeight = (text.Font.GetGlyph('A').LineHeight) + 5;
			foreach (char c in text.Value)
			{
				var scale = currentStyleRule.FontScale;
				// 특수 문자 처리
				if (c == '\n')
				{
					textPosition.X = origin.X;
					textPosition.Y += lineHeight * scale;
					continue;
				}

				if (c == '\t')
				{
					var space = text.Font.GetGlyph(' ');
					textPosition.X += 4 * (space.Advance * scale);
					continue;
				}

				var glyph = text.Font.GetGlyph(c);
				var uv = glyph.Uv;

				if (c != ' ')
				{
					Vector3 halfSize = glyph.Size * scale / 2f;
					Vector3 finalPosition = textPosition + glyph.Offset * scale + halfSize;

					Matrix4x4 model = Matrix4x4.CreateScale(glyph.Size * scale) * Matrix4x4.CreateTranslation(finalPosition);
					InstanceData instance = new InstanceData
					{
						Id = System.Guid.NewGuid(),
						ModelMatrix = model,
						UvOffset = uv.ToPosition(),
						UvScale = uv.ToSizeVector(),
					};
					instancedModel.AddInstance(instance);
				}

				// x 좌표만 advance만큼 이동
				textPosition.X += glyph.Advance * scale;
			}
			
			// Buffer refresh
			instancedModel.BufferRefresh(-1);
		}
		
		// This check runs after the rebuild, so instances are regenerated even when the draw is
		// then skipped.
		var uniformBuffer = renderer.GetActiveUniformBuffer();
		if (uniformBuffer == null || !uniformBuffer.Name.Equals("Model", System.StringComparison.OrdinalIgnoreCase))
		{
			Log.LogError("Uniform buffer 'Model' not found.", nameof(TextRenderer));
			return;
		}
		// Identity model matrix here, since each instance carries its own ModelMatrix.
		uniformBuffer.SetUniformData("m_ModelMatrix", Matrix4x4.Identity);
		
		// Bind shader for text rendering
		renderer.BindShader(instanceShader);
		renderer.SetShaderUniform("u_MaterialColor", currentStyleRule.TextColor);

		// Bind font atlas texture
		renderer.BindTexture(text.Font.Atlas, TextureType.Texture2D);
		
		renderer.DrawInstanced(instancedModel, PrimitiveType.Triangles);
	}
}
