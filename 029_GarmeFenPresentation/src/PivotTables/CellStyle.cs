/*
 * Defines the cell colour value and the mutable style a cell carries; a colour becomes a
 * System.Drawing.Color only when ToColor is called.
 */
using System;
using System.Drawing;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables;

/// <summary>
/// Holds the color as text; None is the default with a null value (it hashes as 0, as the Excel
/// export counts the colours of unstyled cells); ToString on None throws.
/// </summary>
public struct CellColor
{
    private readonly string _value;

    public static readonly CellColor None = default(CellColor);

    public Color ToColor()
    {
        // HTML-style parsing is tried first, and any exception from it falls back to
        // RgbaColor.Parse, whose own failures are not caught here.
        try
        {
            return ColorTranslator.FromHtml(_value);
        }
        catch (Exception)
        {
            var color = RgbaColor.Parse(_value);
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }

    private CellColor(string value)
    {
        if (value == null) { throw new ArgumentNullException(nameof(value)); }
        _value = value;
    }

    public static CellColor FromString(string value)
    {
        // A value for which IsNotEmpty is false gives None instead of reaching the constructor.
        return value.IsNotEmpty()
                   ? new CellColor(value)
                   : None;
    }

    public static readonly CellColor Black = new CellColor("#000000");

    public override int GetHashCode()
    {
        return _value?.GetHashCode() ?? 0;
    }

    public override bool Equals(object obj)
    {
        // Comparison uses ordinal, case-sensitive string equality, so FromString("#FFFFFF") and
        // FromString("#ffffff") are unequal although both parse to white.
        return obj is CellColor colorValue && Equals(_value, colorValue._value);
    }

    public static bool operator ==(CellColor left, CellColor right)
    {
        return Equals(left._value, right._value);
    }

    public static bool operator !=(CellColor left, CellColor right)
    {
        return !Equals(left._value, right._value);
    }

    public override string ToString()
    {
        return _value.SurroundWith(SurroundType.Parentheses);
    }
}

public sealed class CellStyle
{
    /// <summary>
    /// Both colours default to None, whereas a border's colour defaults to Black; Borders and Font
    /// start as fresh instances.
    /// </summary>
    public CellColor BackgroundColor { get; set; }

    public CellColor ForeColor { get; set; }

    public CellBorderSet Borders { get; set; } = new CellBorderSet();

    public CellHorizontalAlignment HorizontalAlignment { get; set; }

    public CellVerticalAlignment VerticalAlignment { get; set; }

    public CellFont Font { get; set; } = new CellFont();

    public int Padding { get; set; }
}
