using GarmeFen.Resources.CellSets;
using Pelvazo.Olap;

namespace GarmeFen.Presentation.PivotTables;

/// <summary>
/// The content of a pivot table cell for export (FormattedCellFactory's content cells, made as 028's PivotTableFormattedSnapshotProvider does; written from the
/// content kinds beside it and ExcelFormatProvider, which reads them): an error gives ErrorContent, a real
/// number the content of its number format (currency/accounting, the numeric kinds, else the cell's own
/// format string as CustomContent), any other value is read like a header caption (XmlCellReader: text,
/// hyperlinks, images, KPI marks).
/// </summary>
public class CellContentBuilder : ICellContentBuilder
{
    private readonly XmlCellReader _xmlCellReader = new XmlCellReader();

    public ICellContent CreateCellContent(IFormattedCell value)
    {
        if (value == null || !value.HasContent) return new TextContent(string.Empty);
        if (value.HasError) return new ErrorContent(value.ErrorMessage);

        var number = value.Content;
        if (!number.HasNumericValue || !number.IsRealNumber) return _xmlCellReader.CreateCellContent(number.FormattedValue);

        var format = number.Format ?? NumberFormat.General;
        var amount = number.NumericValue;
        var text = number.FormattedValue;
        switch (format.FormatType)
        {
            case NumberFormatType.Currency:
            case NumberFormatType.Accounting:
                return new CurrencyContent
                {
                    Value = amount, FormattedValue = text,
                    CurrencyType = format.FormatType == NumberFormatType.Accounting ? CurrencyFormatType.Accounting : CurrencyFormatType.Standard,
                    DecimalDigits = format.NumberDecimalDigits, CurrencySymbol = format.CurrencySymbol ?? string.Empty,
                    DisplayUnit = format.DisplayUnits, HasRedNegatives = format.HasRedNegatives
                };
            case NumberFormatType.General:
                return Numeric(NumericFormatType.General, amount, text, format);
            case NumberFormatType.Number:
                return Numeric(NumericFormatType.Standard, amount, text, format);
            case NumberFormatType.Percent:
                return Numeric(NumericFormatType.Percent, amount, text, format);
            case NumberFormatType.Scientific:
                return Numeric(NumericFormatType.Scientific, amount, text, format);
            default:
                return new CustomContent
                {
                    Value = amount, FormattedValue = text, FormatString = value.FormatString ?? string.Empty,
                    DisplayUnit = format.DisplayUnits, HasRedNegatives = format.HasRedNegatives
                };
        }
    }

    private static NumericContent Numeric(NumericFormatType type, double amount, string text, NumberFormat format) =>
        new NumericContent
        {
            Value = amount, FormattedValue = text, NumericType = type, DecimalDigits = format.NumberDecimalDigits,
            DisplayUnit = format.DisplayUnits, HasRedNegatives = format.HasRedNegatives
        };
}
