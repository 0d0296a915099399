// A stand-in for the Cube engine's logging, event bus and mouse device: only the members that Cube.UI calls,
// and the calls with which the host raises events and sets the mouse's state for each frame.
using System.Numerics;

namespace Cube.Core.Logging
{
    /// <summary>
    /// Writes log messages to the console.
    /// </summary>
    public static class Log
    {
        public static void LogError<T>(string message, object sender) => Write("ERROR", typeof(T).Name, message);

        public static void LogDebug<T>(string message, object sender) => Write("DEBUG", typeof(T).Name, message);

        public static void LogInfo<T>(string message, object sender) => Write("INFO", typeof(T).Name, message);

        public static void LogError(string message, object sender) => Write("ERROR", sender.ToString(), message);

        private static void Write(string level, string? source, string message) =>
            Console.WriteLine($"[{level}] {source}: {message}");
    }
}

namespace Cube.Core.Events
{
    /// <summary>
    /// Hands each published event to the handlers subscribed to its type.
    /// </summary>
    public static class EventBus
    {
        private static readonly Dictionary<Type, List<Delegate>> Handlers = [];

        public static void Subscribe<T>(Action<T> handler)
        {
            if (!Handlers.TryGetValue(typeof(T), out var handlers))
                Handlers[typeof(T)] = handlers = [];

            handlers.Add(handler);
        }

        public static void Publish<T>(T eventData)
        {
            if (!Handlers.TryGetValue(typeof(T), out var handlers))
                return;

            foreach (var handler in handlers.ToArray())
                ((Action<T>)handler)(eventData);
        }
    }
}

namespace Cube.Core.Driver.Input
{
    public enum MouseButtons
    {
        Left,
    }

    /// <summary>
    /// The mouse device: the host sets its state once a frame.
    /// </summary>
    public static class Mouse
    {
        private static HashSet<MouseButtons> _down = [];
        private static HashSet<MouseButtons> _downLastFrame = [];

        public static Vector2 MousePosition { get; private set; }

        /// <summary>
        /// Sets the position and the buttons held down in this frame.
        /// </summary>
        public static void SetState(Vector2 position, params MouseButtons[] buttonsDown)
        {
            MousePosition = position;
            _downLastFrame = _down;
            _down = [.. buttonsDown];
        }

        public static bool ButtonDown(MouseButtons button) => _down.Contains(button);

        public static bool ButtonHit(MouseButtons button) => _down.Contains(button) && !_downLastFrame.Contains(button);

        public static bool ButtonReleased(MouseButtons button) => !_down.Contains(button) && _downLastFrame.Contains(button);
    }
}
