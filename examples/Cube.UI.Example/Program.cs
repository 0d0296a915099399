// Does the engine's part, with the Cube engine stand-in from stubs/: a window, a world with a camera and a
// renderer; then a UI with a canvas, a label and a button, a few frames of mouse input, a resize and a render.
using System.Numerics;
using Cube.Core.Driver.Input;
using Cube.Core.Events;
using Cube.Core.Maths.Base;
using Cube.Framework;
using Cube.Framework.Components;
using Cube.Framework.Renderer;
using Cube.Graphics;
using Cube.Graphics.Driver;
using Cube.Graphics.Windows.Events;
using Cube.UI;
using Cube.UI.Common.Constraints;
using Cube.UI.Common.Elements;
using Cube.UI.Common.Texting;

// Sets up an 800 x 600 window, a graphics driver bound to it and a world whose camera entity
// carries a CameraComponent. It then builds a canvas holding a label and a button, and prints
// their layout. Next it drives the button through four frames of mouse state and publishes a
// resize. Finally it renders into a RecordingRenderer and prints its scissor areas and draws.
var window = new Window { Viewport = new Viewport(Vector2.Zero, new Size(800, 600)) };
GraphicsApi.GraphicsDriver = new GraphicsDriver { CurrentWindow = window };
var camera = new Entity();
camera.Components.Add(new CameraComponent());
var renderer = new RecordingRenderer();

// `using var` disposes the interface when the top-level program ends.
using var ui = new UserInterface(new World { Camera = camera }, renderer);

var canvas = ui.CreateCanvas("Main", UiConstraints.CreateFrom(c => c
    .SetX(new CenterConstraint()).SetY(new CenterConstraint())
    .SetWidth(new RelativeConstraint(50)).SetHeight(new RelativeConstraint(50))));
// A first command-line argument replaces the default label text.
var label = canvas.Label(new Text(args.Length > 0 ? args[0] : "Hello from Cube.UI!"), c => c
    .SetX(new PixelConstraint(10)).SetY(new PixelConstraint(10))
    .SetWidth(new RelativeConstraint(100)).SetHeight(new PixelConstraint(30)));
var button = canvas.AddButton(new Text("Click me"), c => c
    .SetX(new CenterConstraint()).SetY(new PixelConstraint(200))
    .SetWidth(new PixelConstraint(160)).SetHeight(new PixelConstraint(40)));
button.OnClick = _ => Console.WriteLine("The button was clicked.");

PrintLayout("Layout in 800 x 600");

// The button's centre is taken from the 800 x 600 layout. For example, a 160 x 40 button at (x, y)
// gives (x + 80, y + 20).
var overButton = new Vector2(button.Position.X + button.Size.Width / 2f, button.Position.Y + button.Size.Height / 2f);
(string Name, Vector2 Position, MouseButtons[] Down)[] frames =
[
    ("away from the button", Vector2.Zero, []),
    ("over the button", overButton, []),
    ("pressed over the button", overButton, [MouseButtons.Left]),
    ("released over the button", overButton, []),
];
foreach (var frame in frames)
{
    // The mouse state is set before each update, so that update reads this frame's position and
    // buttons.
    Mouse.SetState(frame.Position, frame.Down);
    ui.Update(1f / 60f);
    Console.WriteLine($"Mouse {frame.Name}: the button is {button.CurrentState}");
}

window.Viewport = new Viewport(Vector2.Zero, new Size(1280, 720));
// The event is published after the viewport is replaced, so it carries the new 1280 x 720 size.
EventBus.Publish(new ViewportResized(window.Viewport));
PrintLayout("Layout after resizing to 1280 x 720");

ui.Render();
Console.WriteLine("Rendered:");
foreach (var area in renderer.ScissorAreas)
    Console.WriteLine($"  scissor area {area}");
foreach (var draw in renderer.Draws)
{
    var model = draw.ModelMatrix;
    // In a Matrix4x4, M41 and M42 hold the translation. With no rotation, M11 and M22 hold the
    // scale.
    Console.WriteLine($"  {draw.PrimitiveType}: centre ({model.M41}, {model.M42}), size {model.M11} x {model.M22}, colour {draw.Color}");
}

void PrintLayout(string title)
{
    Console.WriteLine($"{title}:");
    // GetType().Name prints each element's concrete type.
    foreach (var element in new IUiElement[] { canvas, label, button })
        Console.WriteLine($"  {element.GetType().Name}: position ({element.Position.X}, {element.Position.Y}), size {element.Size.Width} x {element.Size.Height}");
}
