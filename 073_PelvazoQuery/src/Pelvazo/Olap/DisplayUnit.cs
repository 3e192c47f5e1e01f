using System.Text;

namespace Pelvazo.Olap
{
    /// <summary>
    /// Display units (thousands, millions, billions): which format types show them, how a value is
    /// scaled for them and the unit text written after the scaled number.
    /// </summary>
    public static class DisplayUnit
    {
        /// <summary>
        /// Only plain number formats scale by display units: general, number, currency, accounting
        /// and custom. Percent, scientific, dates and the formats taken from elsewhere do not.
        /// </summary>
        public static bool NumberFormatSupportsDisplayUnits(NumberFormatType? formatType)
        {
            switch (formatType)
            {
                case NumberFormatType.General:
                case NumberFormatType.Number:
                case NumberFormatType.Currency:
                case NumberFormatType.Accounting:
                case NumberFormatType.Custom:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The value divided by the unit (the enum's value is the divisor). None divides by 1; Auto
        /// names no fixed unit and leaves the value as it is.
        /// </summary>
        public static double? AdjustValueForUnits(double? value, DisplayUnitType displayUnits)
        {
            if (value == null || displayUnits == DisplayUnitType.Auto)
                return value;
            return value / (int)displayUnits;
        }

        /// <summary>
        /// The text shown after a scaled number: K, M, B; empty for none and auto.
        /// </summary>
        public static string StringValue(DisplayUnitType displayUnits)
        {
            switch (displayUnits)
            {
                case DisplayUnitType.Thousands:
                    return "K";
                case DisplayUnitType.Millions:
                    return "M";
                case DisplayUnitType.Billions:
                    return "B";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Appends the unit text as a quoted literal to each section of a custom .NET format string
        /// ("#,##0;(#,##0)" with "K" gives "#,##0\"K\";(#,##0)\"K\""). An empty unit leaves the format
        /// as it is, and so does a standard format ("n", "C2"), which cannot carry a literal.
        /// </summary>
        public static string AddDisplayUnitsToFormatString(this string formatString, string displayUnitString)
        {
            if (string.IsNullOrEmpty(displayUnitString) || string.IsNullOrEmpty(formatString) || IsStandardFormat(formatString))
                return formatString;

            var literal = "\"" + displayUnitString.Replace("\"", string.Empty) + "\"";
            var result = new StringBuilder();
            char quote = '\0';
            for (int i = 0; i < formatString.Length; i++)
            {
                char c = formatString[i];
                if (c == '\\' && i + 1 < formatString.Length)
                {
                    result.Append(c).Append(formatString[++i]);
                    continue;
                }
                if (quote == '\0' && (c == '"' || c == '\''))
                    quote = c;
                else if (c == quote)
                    quote = '\0';
                else if (c == ';' && quote == '\0')
                    result.Append(literal);
                result.Append(c);
            }
            return result.Append(literal).ToString();
        }

        private static bool IsStandardFormat(string formatString)
        {
            if (!char.IsLetter(formatString[0]) || formatString.Length > 3)
                return false;
            for (int i = 1; i < formatString.Length; i++)
            {
                if (!char.IsDigit(formatString[i]))
                    return false;
            }
            return true;
        }
    }
}
