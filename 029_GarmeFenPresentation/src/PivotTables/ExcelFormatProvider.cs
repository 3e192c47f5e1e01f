/*
 * Builds Excel number-format strings for cell content: boolean, currency, custom, numeric and KPI
 * status content get a format, and the other kinds get null. Decimal places come from
 * GetDecimalFormatString, and most finished patterns go with digit count, display unit and
 * red-negative flag to ExcelNumberFormatFactory. The scientific pattern, the custom fallback and
 * the KPI pattern are returned directly, and red negatives in the first two also depend on the
 * global CoreSwitch.RedNegativeNumberFormatting switch.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Olap;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables;

[SingleInstance]
public class ExcelFormatProvider

{
    public string GetFormat(ICellContent content)
    {
        return content.Match(
            GetBooleanFormat,
            GetCurrencyFormat,
            GetCustomFormat,
            _ => (string)null,
            _ => null,
            GetKpiStatusFormat,
            GetNumericFormat,
            _ => null,
            _ => null);
    }

    /// <summary>
    /// Uses the sections positive;negative;zero, so any nonzero value shows TrueValue and zero
    /// shows FalseValue; with TrueValue Yes and FalseValue No the result is the quoted Yes twice,
    /// then the quoted No.
    /// </summary>
    private static string GetBooleanFormat(BooleanContent content)
    {
        var trueValue = content.TrueValue.SurroundWith(SurroundType.Quotes);
        var falseValue = content.FalseValue.SurroundWith(SurroundType.Quotes);

        return string.Format(
            "{0};{0};{1}",
            trueValue,
            falseValue);
    }

    private static string GetCurrencyFormat(CurrencyContent content)
    {
        var decimalFormatString = GetDecimalFormatString(content.DecimalDigits);

        var currencySymbol = content.CurrencySymbol.SurroundWith(SurroundType.Quotes);

        var factory = new ExcelNumberFormatFactory();

        // Standard gives symbol + #,##0 + decimals, so two digits give the quoted symbol then
        // #,##0.00; Accounting builds three sections, wrapping negatives in parentheses and
        // showing zero as the symbol then 0 plus decimals; any other type returns null.
        switch (content.CurrencyType)
        {
            case CurrencyFormatType.Standard:
            {
                var formatString = (currencySymbol + "#,##0") + decimalFormatString;
                return factory.Create(formatString,
                                      content.DecimalDigits,
                                      content.DisplayUnit,
                                      content.HasRedNegatives)
                              .ToString();
            }
            case CurrencyFormatType.Accounting:
            {
                var positiveFormat = (currencySymbol + "#,##0") + decimalFormatString;
                var negativeFormat = "(" + currencySymbol + "#,##0" + decimalFormatString + ")";
                var zeroFormat = currencySymbol + "0" + decimalFormatString;
                return factory.Create(positiveFormat,
                                      negativeFormat,
                                      zeroFormat,
                                      content.DecimalDigits,
                                      content.DisplayUnit,
                                      content.HasRedNegatives)
                              .ToString();
            }
            default: { return null; }
        }
    }

    private static string GetCustomFormat(CustomContent content)
    {
        // A format string equal to the quoted formatted value would only print that fixed text, so
        // it is treated like a missing format; a null FormattedValue never counts as a match.
        var isSameValues = content.FormattedValue != null && content.FormatString == content.FormattedValue.SurroundWith(SurroundType.Quotes);
        return content.FormatString.IsNullOrEmpty() || isSameValues
                   ? NullFormatString(content)
                   : new ExcelNumberFormatFactory().Create(content.FormatString, content.DisplayUnit, content.HasRedNegatives)
                                                   .ToString();
    }

    private static string NullFormatString(CustomContent content)
    {
        // The fallback shows integers, red minus-prefixed negatives, zero, and text as is; without
        // both the switch and the flag no format is given.
        return CoreSwitch.RedNegativeNumberFormatting.Enabled && content.HasRedNegatives
                   ? "0;[Red]-0;0;@"
                   : null;
    }

    private static string GetNumericFormat(NumericContent content)
    {
        var decimalFormatString = GetDecimalFormatString(content.DecimalDigits);
        var factory = new ExcelNumberFormatFactory();

        // Standard groups thousands, Fixed does not, General uses ###0, and Percent appends %,
        // which in Excel also multiplies by 100; with two digits Standard starts from #,##0.00 and
        // Fixed from 0.00.
        switch (content.NumericType)
        {
            case NumericFormatType.Standard:
            {
                return factory.Create("#,##0"
                                      + decimalFormatString,
                                      content.DecimalDigits,
                                      content.DisplayUnit,
                                      content.HasRedNegatives)
                              .ToString();
            }
            case NumericFormatType.Fixed:
            {
                return factory.Create("0"
                                      + decimalFormatString,
                                      content.DecimalDigits,
                                      content.DisplayUnit,
                                      content.HasRedNegatives)
                              .ToString();
            }
            case NumericFormatType.General:
            {
                return factory.Create("###0"
                                      + decimalFormatString,
                                      content.DecimalDigits,
                                      content.DisplayUnit,
                                      content.HasRedNegatives)
                              .ToString();
            }
            case NumericFormatType.Percent:
            {
                return factory.Create("#,##0"
                                      + decimalFormatString
                                      + "%",
                                      content.DecimalDigits,
                                      content.DisplayUnit,
                                      content.HasRedNegatives)
                              .ToString();
            }
            case NumericFormatType.Scientific: { return GetScientificFormat(decimalFormatString, content.HasRedNegatives); }
            default: { return null; }
        }
    }

    /// <summary>
    /// Bypasses the factory, so the display unit is not applied; with two digits and red negatives
    /// enabled the result is 0.00E+000;[Red]-0.00E+000.
    /// </summary>
    private static string GetScientificFormat(string decimalFormatString, bool hasRedNegatives)
    {
        var formatString = "0" + decimalFormatString + "E+000";
        if (CoreSwitch.RedNegativeNumberFormatting.Enabled && hasRedNegatives)
        {
            formatString = formatString + ";[Red]-" + formatString;
        }
        return formatString;
    }

    private static string GetKpiStatusFormat(KpiStatusContent content)
    {
        return "0";
    }

    private static string GetDecimalFormatString(int decimalDigits)
    {
        // A negative count falls back to two places: -1 gives .00, 0 gives an empty string and 3
        // gives .000.
        var result =
            (decimalDigits < 0)
                ? ".00"
                : (decimalDigits == 0)
                    ? string.Empty
                    : "." + new string('0', decimalDigits);
        return result;
    }
}
