/*
 * Double-valued content types carrying the settings ExcelFormatProvider reads; CurrencyType and
 * NumericType choose the pattern, and a negative DecimalDigits becomes two decimal places there.
 */
using Pelvazo.Olap;

namespace GarmeFen.Presentation.PivotTables;

public class CurrencyContent : CellContent<double>
{
    public required CurrencyFormatType CurrencyType { get; set; }

    public required int DecimalDigits { get; set; }

    public required string CurrencySymbol { get; set; }

    public required DisplayUnitType DisplayUnit { get; set; }

    public required bool HasRedNegatives { get; set; }
}
/// <summary>
/// An empty FormatString, or one equal to the quoted formatted value, gets the fallback format
/// instead.
/// </summary>
public class CustomContent : CellContent<double>
{
    public required string FormatString { get; set; }

    public required DisplayUnitType DisplayUnit { get; set; }

    public required bool HasRedNegatives { get; set; }
}
public class NumericContent : CellContent<double>
{
    public required NumericFormatType NumericType { get; set; }

    public required int DecimalDigits { get; set; }

    public required DisplayUnitType DisplayUnit { get; set; }

    public required bool HasRedNegatives { get; set; }
}
