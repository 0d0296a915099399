using Cube.Assets;
using Cube.Assets.Common;
using Cube.Core.Driver.Graphics.LowLevel.Buffers;
using Cube.Framework;
using Cube.Framework.Common.Ui;
using Cube.Framework.Components;
using Cube.Framework.Enums;
using Cube.Framework.Renderer;
using Cube.GameSystems.BaseAssets;
using Cube.Graphics;
using Cube.UI.Assets;
using Cube.UI.Common.Elements;
using Cube.UI.Elements;

namespace Cube.UI;

/// <summary>
///     Represents the UI system responsible for managing and rendering UI elements on the screen.
/// </summary>
public class UserInterface : IUserInterface
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="UserInterface" /> class.
    /// </summary>
    /// <param name="world">The game world.</param>
    /// <param name="renderer">The renderer used to render the UI.</param>
    /// <exception cref="InvalidOperationException">
    ///     Thrown when the main camera component, the UI shader or the model uniform buffer is not found.
    /// </exception>
    public UserInterface(IWorld world, IRenderer renderer)
    {
        // Providers and default assets are registered before the loads below.
        AssetManager.RegisterProvider(typeof(UserInterface).Assembly);
        DefaultAssetRegistry.RegisterDefaultsFromAssembly(typeof(UserInterface).Assembly);
        _renderer = renderer;

        // Throws if the world has no camera, or if the camera has no CameraComponent.
        var cameraComponent = world.GetCamera()?.GetComponent<CameraComponent>();
        if (cameraComponent == null) throw new InvalidOperationException("Main camera component not found");

        _mainCameraComponent = cameraComponent;

        // UI drawing uses its own orthographic camera. The main camera is kept so that it can be
        // restored after each UI pass.
        _uiCameraComponent = new CameraComponent
        {
                ProjectionMode = ProjectionMode.Orthographic
        };

        _shader = AssetManager.Load<Shader>("shaders/base.ui.gsl") ?? throw new InvalidOperationException("UI Shader not found");
        // Throws if the renderer has no "Model" buffer. Without one, every UI draw would be
        // skipped.
        _modelUniformBuffer = _renderer.GetUniformBuffer("Model") ?? throw new InvalidOperationException("Model uniform buffer not found");
    }

    /// <summary>
    ///     Updates the user interface.
    /// </summary>
    public void Update(float deltaTime)
    {
        // BeginFrame is called here and EndFrame in Render, so Update must run before Render in
        // each frame.
        _renderer.BeginFrame();

        foreach (var uiCanvas in _uiCanvasList) uiCanvas.Update(deltaTime);
    }

    /// <summary>
    ///     Renders the user interface.
    /// </summary>
    public void Render()
    {
        // The UI camera is used only for the canvases. The main projection and view are set back
        // afterwards for any later drawing.
        _renderer.SetProjection(_uiCameraComponent.ProjectionMatrix);
        _renderer.SetView(_uiCameraComponent.ViewMatrix);

        // Must be bound before the canvases render, because the element renderers look up the
        // active buffer by the name "Model".
        _renderer.BindUniformBuffer(_modelUniformBuffer);
        foreach (var uiCanvas in _uiCanvasList) uiCanvas.Render(_renderer);

        _renderer.SetProjection(_mainCameraComponent.ProjectionMatrix);
        _renderer.SetView(_mainCameraComponent.ViewMatrix);

        _renderer.EndFrame();
    }

    public void Dispose()
    {
    }

    /// <summary>
    ///     Creates a new UI canvas with the specified name and constraints.
    /// </summary>
    /// <param name="name">The name of the canvas.</param>
    /// <param name="constraints">The UI constraints for the canvas.</param>
    /// <returns>The newly created UI canvas.</returns>
    public IUiCanvas CreateCanvas(string name, IUiConstraints constraints)
    {
        // The canvas constructor throws when no window exists.
        var canvas = new UiCanvas(name, constraints, _shader, _modelUniformBuffer);
        _uiCanvasList.Add(canvas);
        // The dictionary is shared by reference, so a font added through any canvas is seen by all
        // of them.
        canvas.Fonts = _fonts;

        return canvas;
    }

    private readonly Shader _shader;
    private readonly IUniformBuffer _modelUniformBuffer;

    private readonly IRenderer _renderer;
    private readonly CameraComponent _uiCameraComponent;
    private readonly CameraComponent _mainCameraComponent;

    // -----------------------------------------------------
    // Here all UI Components are stored

    private readonly Dictionary<string, IFont> _fonts = [];
    private readonly List<IUiCanvas> _uiCanvasList = [];
}
