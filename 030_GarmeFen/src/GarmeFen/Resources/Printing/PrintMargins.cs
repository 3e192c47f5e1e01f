/*
 * Holds four integer page margins (top, right, bottom, left) that can be read from and written to
 * XML. Adding to a margin returns a new instance and leaves the original unchanged. Two instances
 * are equal when all four sides match.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Printing;

[Serializable]
[DebuggerDisplay("[Top: {Top}pt, Right: {Right}pt, Bottom: {Bottom}pt, Left: {Left}pt]")]
public class PrintMargins
{
    /// <summary>
    /// None sets all four sides to 0 and Default sets them to 50, both through the single-size
    /// constructor.
    /// </summary>
    public static readonly PrintMargins None = new PrintMargins(0);
    public static readonly PrintMargins Default = new PrintMargins(50);

    public PrintMargins()
    {
        // for XML deserialization
    }

    public PrintMargins(int size)
        : this(size, size, size, size)
    {
        // square
    }

    public PrintMargins(int top, int right, int bottom, int left)
    {
        Top = top;
        Right = right;
        Bottom = bottom;
        Left = left;
    }

    public int Top
    {
        get;
        [ForXmlSerializationOnly] set;
    }

    public int Right
    {
        get;
        [ForXmlSerializationOnly] set;
    }

    public int Bottom
    {
        get;
        [ForXmlSerializationOnly] set;
    }

    public int Left
    {
        get;
        [ForXmlSerializationOnly] set;
    }

    /// <summary>
    /// Height is the sum of the vertical sides, so Default gives 50 + 50 = 100. It is left out of
    /// XML because it is derived from the serialized sides.
    /// </summary>
    [XmlIgnore]
    public Points Height
    {
        get { return new Points(Top + Bottom); }
    }

    [XmlIgnore]
    public Points Width
    {
        get { return new Points(Right + Left); }
    }

    public PrintMargins Clone()
    {
        return new PrintMargins(Top, Right, Bottom, Left);
    }

    /// <summary>
    /// Each side is shifted by the IntValue of its matching argument. The single-side helpers below
    /// pass 0 for the other three sides.
    /// </summary>
    public PrintMargins Add(Points top, Points right, Points bottom,
        Points left)
    {
        return new PrintMargins(
            Top + top.IntValue,
            Right + right.IntValue,
            Bottom + bottom.IntValue,
            Left + left.IntValue);
    }

    public PrintMargins AddTop(Points top)
    {
        return Add( top, 0, 0, 0 );
    }

    public PrintMargins AddRight(Points right)
    {
        return Add( 0, right, 0, 0 );
    }

    public PrintMargins AddBottom(Points bottom)
    {
        return Add( 0, 0, bottom, 0 );
    }

    public PrintMargins AddLeft(Points left)
    {
        return Add( 0, 0, 0, left );
    }

    /// <summary>
    /// Returns false for null or for any object that is not a PrintMargins.
    /// </summary>
    public override bool Equals(object obj)
    {
        var that = obj as PrintMargins;

        return
            that != null
            && that.Top == Top
            && that.Right == Right
            && that.Bottom == Bottom
            && that.Left == Left;
    }

    /// <summary>
    /// Margins whose sides are arranged differently get the same hash: (10,0,0,0) and (0,10,0,0)
    /// both give 10.
    /// </summary>
    public override int GetHashCode()
    {
        return Top.GetHashCode() ^ Right.GetHashCode() ^ Bottom.GetHashCode() ^
            Left.GetHashCode();
    }

    /// <summary>
    /// Default prints as "[50, 50, 50, 50]".
    /// </summary>
    public override string ToString()
    {
        return string.Format(@"[{0}, {1}, {2}, {3}]", Top, Right, Bottom, Left);
    }
}
