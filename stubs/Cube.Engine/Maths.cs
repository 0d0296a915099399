// A stand-in for the Cube engine's maths types: only the members that Cube.UI calls.
using System.Numerics;
using Cube.Core.Maths.Base;

namespace Cube.Core.Maths.Base
{
    /// <summary>
    /// A size in whole pixels.
    /// </summary>
    public readonly record struct Size
    {
        public Size(float width, float height)
        {
            Width = (int)width;
            Height = (int)height;
        }

        public int Width { get; }
        public int Height { get; }

        public static Size operator /(Size size, int divisor) => new(size.Width / divisor, size.Height / divisor);

        public static explicit operator Vector3(Size size) => new(size.Width, size.Height, 0);
    }

    /// <summary>
    /// A point on the screen.
    /// </summary>
    public readonly record struct Point(float X, float Y);

    /// <summary>
    /// A rectangle given by its corner and its size.
    /// </summary>
    public readonly record struct Rect(float X, float Y, float Width, float Height)
    {
        public Rect(Point position, Size size) : this(position.X, position.Y, size.Width, size.Height)
        {
        }

        public static Rect Zero => default;

        public Vector2 ToPosition() => new(X, Y);

        public Vector2 ToSizeVector() => new(Width, Height);
    }

    /// <summary>
    /// A colour with red, green, blue and alpha from 0 to 1.
    /// </summary>
    public readonly record struct Color4(float R, float G, float B, float A)
    {
        public static Color4 White => new(1f, 1f, 1f, 1f);
        public static Color4 Black => new(0f, 0f, 0f, 1f);
    }
}

namespace Cube.Core.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Reads a colour written as "#rrggbb".
        /// </summary>
        public static Color4 ToColor4(this string hex)
        {
            var rgb = Convert.FromHexString(hex.TrimStart('#'));
            return new Color4(rgb[0] / 255f, rgb[1] / 255f, rgb[2] / 255f, 1f);
        }
    }
}

namespace Cube.Core.Maths.Pixmap
{
    public enum PixelFormatDescriptor
    {
        Rgba8888,
    }

    /// <summary>
    /// An image in memory.
    /// </summary>
    public sealed class Pixmap
    {
        public Pixmap(Size size, byte[] data, PixelFormatDescriptor format)
        {
            Size = size;
            Data = data;
        }

        public Size Size { get; }
        public byte[] Data { get; }
    }
}
