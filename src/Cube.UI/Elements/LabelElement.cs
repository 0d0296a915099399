/*
 * A text element that draws its current string at its own position with the shared UI shader,
 * always in its own Default-state style, so the button's hover or press states don't change its
 * look.
 */
using Cube.Assets;
using Cube.Core.Logging;
using System.Numerics;
using Cube.Core.Driver.Graphics.Enums;
using Cube.Core.Driver.Graphics.LowLevel.Buffers;
using Cube.Core.Maths.Base;
using Cube.Framework.Renderer;
using Cube.UI.Common.Elements;
using Cube.UI.Common.Styles;
using Cube.UI.Common.Texting;
using Cube.UI.Common.Renderers;
using Cube.GameSystems.BaseAssets;
using Cube.Graphics.Models;
using Cube.Graphics.Models.Shapes;

namespace Cube.UI.Elements;

public sealed class LabelElement : UiElement
{
    public LabelElement(IUiElement parent, Shader shader, Text text)
            : base(shader, parent)
    {
        Text = text;
        _shader = shader;
        _instancedModel = InstancedModel.DefaultQuad;
        // Loads a second, instanced UI shader by asset path at construction.
        _instancedShader = AssetManager.Load<Shader>(@"shaders\base.instanced.ui.gsl");
    }

    public Text Text
    {
        get => _text;
        set
        {
            // Assigning Text, even the same value, sets the dirty flag.
            _isDirty = true;
            _text = value;
        }
    }

    public override void Render(IRenderer renderer)
    {
        // Without a parent, an error is logged and nothing is drawn.
        if (Parent == null)
        {
            Log.LogError("Lable may not be rendered without a parent.", this);
            return;
        }

        base.Render(renderer);

        var defaultStyle = ElementStyle.GetRulesForState(UiElementState.Default);
        TextRenderer.Render(Text, Position, _glyphMesh, defaultStyle, _shader, renderer);
    }

    #region Private fields

    private Text _text = null!;
    private readonly QuadMesh _glyphMesh = new(true);
    private bool _isDirty;

    private readonly Shader _shader;

    private readonly Shader _instancedShader;
    private readonly InstancedModel _instancedModel;

    #endregion
}
