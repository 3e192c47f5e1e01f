/*
 * Stores a rectangle's position and size in a generic unit type. Conversion from
 * System.Drawing.Rectangle, edge arithmetic and equality all go through dynamic, so TUnit must
 * support conversion from int, addition and ==.
 */
using System;
using System.Diagnostics;

namespace GarmeFen.Resources.CellSets;

[DebuggerDisplay("[X: {X}, Y: {Y}, Width: {Width}, Height: {Height}]")]
public class Rectangle<TUnit>
{
    private Rectangle()
    {
    }

    public Rectangle(System.Drawing.Rectangle rect)
    {
        // Routing each int through dynamic lets the runtime apply an explicit conversion to TUnit.
        // An unsupported TUnit throws at runtime.
        dynamic conv;

        conv = rect.X;
        X = (TUnit) conv;

        conv = rect.Y;
        Y = (TUnit) conv;

        conv = rect.Width;
        Width = (TUnit) conv;

        conv = rect.Height;
        Height = (TUnit) conv;
    }

    public Rectangle(TUnit x, TUnit y, TUnit width, TUnit height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    public TUnit X { get; }
    public TUnit Y { get; }
    public TUnit Width { get; }
    public TUnit Height { get; }

    public TUnit Top => Y;
    /// <summary>
    /// The dynamic operand makes + bind at runtime. For example, X=10 and Width=5 give Right=15.
    /// </summary>
    public TUnit Right => X + (dynamic) Width;
    public TUnit Bottom => Y + (dynamic) Height;
    public TUnit Left => X;

    /// <summary>
    /// Built by the private constructor, so every field is default(TUnit).
    /// </summary>
    public static readonly Rectangle<TUnit> Empty = new ();

    public override bool Equals(object? obj)
    {
        var other = obj as Rectangle<TUnit>;

        // Each field is compared with dynamic ==, so TUnit's own operator decides equality.
        return other is not null && (dynamic) other.X == X && (dynamic) other.Y == Y && (dynamic) other.Width == Width && (dynamic) other.Height == Height;
    }


    public override int GetHashCode()
    {
        return X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();
    }

    public override string ToString()
    {
        return String.Format("X={0}, Y={1}, Width={2}, Height={3}", X, Y, Width, Height);
    }
}
