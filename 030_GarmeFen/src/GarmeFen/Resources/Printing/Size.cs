/*
 * Stores an immutable width and height tagged by a unit type, with scaling by a float and value
 * equality.
 */
namespace GarmeFen.Resources.Printing;

public class Size<TUnit>
{
    public Size(TUnit width, TUnit height)
    {
        Width = width;
        Height = height;
    }

    public TUnit Width { get; }
    public TUnit Height { get; }

    public static Size<TUnit> operator *(float multiplier, Size<TUnit> size)
    {
        // Delegates to the other operator so both operand orders give the same result.
        return size * multiplier;
    }

    public static Size<TUnit> operator *(Size<TUnit> size, float multiplier)
    {
        // Uses dynamic so the multiplication resolves at run time. With float units, 10 by 4 times
        // 1.5 gives 15 by 6.
        return new Size<TUnit>((dynamic)size.Width * multiplier, (dynamic)size.Height * multiplier);
    }

    public override bool Equals(object obj)
    {
        var other = obj as Size<TUnit>;
        // The comparison uses dynamic == at run time.
        return other != null && (dynamic)other.Width == Width && (dynamic)other.Height == Height;
    }

    public override int GetHashCode()
    {
        // XOR is order-blind, so 3 by 5 and 5 by 3 share a hash.
        return Width.GetHashCode() ^ Height.GetHashCode();
    }
}
