/*
 * Describes one glyph of a font atlas (UV rectangle, quad size, drawing offset, pen advance and
 * line height) and maps it to and from GlyphContract, whose fields are plain scalars.
 */
using System.Numerics;
using Cube.Core.Maths.Base;
using Cube.Framework.Common.Ui;
using Cube.UI.Assets.Contracts;

namespace Cube.UI.Assets.Types;

public sealed class Glyph : IGlyph
{
	public char Character { get; init; }
	public Rect Uv { get; init; }
	public Vector3 Size { get; init; }
	public Vector3 Offset { get; init; }
	public float Advance { get; init; }
	public float LineHeight { get; init; }

	public GlyphContract ToContract() => new()
	{
		Character = Character,
		UvX = Uv.X,
		UvY = Uv.Y,
		UvWidth = Uv.Width,
		UvHeight = Uv.Height,
		SizeX = Size.X,
		SizeY = Size.Y,
		OffsetX = Offset.X,
		OffsetY = Offset.Y,
		Advance = Advance,
		LineHeight = LineHeight
	};

	/// <summary>
	/// Rebuilds Size and Offset as Vector3 with Z set to 0, since the contract carries only X and
	/// Y; any Z set before ToContract is lost in a round trip.
	/// </summary>
	public static Glyph ToDomain(GlyphContract contract) => new()
	{
		Character = contract.Character,
		Uv = new Rect(contract.UvX, contract.UvY, contract.UvWidth, contract.UvHeight),
		Size = new Vector3(contract.SizeX, contract.SizeY, 0),
		Offset = new Vector3(contract.OffsetX, contract.OffsetY, 0),
		Advance = contract.Advance,
		LineHeight = contract.LineHeight
	};
}
