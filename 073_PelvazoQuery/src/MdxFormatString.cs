using Pelvazo.Olap;

namespace Pelvazo.Query
{
    /// <summary>
    /// Static class that contains methods to parse MDX format strings and convert them into valid .net
    /// format strings used by the runtime. 
    /// </summary>
    /// <remarks>
    /// There are 2 named string formats in MDX which have special characters in the string and these are
    /// not allowed in SSRS. They are True/False and Yes/No. 
    /// <see cref="ConvertToDotNetFormatString"/>
    /// </remarks>
    public static class MdxFormatString
    {
        /// <summary>
        /// Converts the given MDX format string into a valid .net format string that the .net runtime can parse into a formatted value. 
        /// </summary>
        /// <param name="mdxFormat">mdx format string to convert.</param>
        /// <returns>
        /// A format string or just returns one of the MDX standard strings if the input format 
        /// does not evaluate to anything else
        /// </returns>
        /// <remarks>
        /// There are 2 special formats which can't be used in SSRS due to special characters. Those are: 
        ///     - Yes/No   ("#;;No" changes to "Yes;;No")
        ///     - True/False   ("#;;False" changes to "True;;False")
        /// </remarks>
        public static string ConvertToDotNetFormatString(this string mdxFormat)
        {
            // A missing format is treated as general number formatting rather than an error.
            if (mdxFormat == null)
            {
                return "g";
            }

            // Matching is exact and case-sensitive; any unrecognised name, including a literal
            // pattern such as "#,##0.00", is passed through unchanged.
            switch (mdxFormat)
            {
                case "General Number":
                    return "g";
                case "Currency":
                    return "c";
                case "Fixed":
                    return "f"; // Fixed point, with a fixed number of digits.
                case "Standard":
                    return "n"; // Number
                case "Percent":
                    return "p";
                case "Scientific":
                    return "e";
                case "Yes/No":
                    // The named value goes in the zero section and the middle section is empty, so
                    // nonzero and zero values show the two words instead of digits.
                    return FormattedNumberText.FormattedValue_Yes + ";;" + FormattedNumberText.FormattedValue_No;
                case "True/False":
                    return FormattedNumberText.FormattedValue_True + ";;" + FormattedNumberText.FormattedValue_False;
                case "On/Off":
                    return FormattedNumberText.FormattedValue_On + ";;" + FormattedNumberText.FormattedValue_Off;
                default:
                    return mdxFormat;
            }
        }

        /// <summary>
        /// Converts the given MDX format string into a NumberFormat object.
        /// </summary>
        /// <param name="mdxFormat">mdx format string to convert.</param>
        /// <returns>
        /// A format string or just returns one of the MDX standard strings if the input format 
        /// does not evaluate to anything else.  See <see cref="NumberFormat" />.
        /// </returns>
        /// <remarks>
        /// There are 2 special formats which can be represented by .Net formats:  Yes/No and True/False.
        /// </remarks>
        public static NumberFormat ToNumberFormat(this string mdxFormat)
        {
            if (mdxFormat == null)
            {
                return new NumberFormat { FormatType = NumberFormatType.Unknown};
            }

            switch (mdxFormat)
            {
                case "General Number":
                    return new NumberFormat { FormatType = NumberFormatType.General };
                case "Currency":
                    return new NumberFormat { FormatType = NumberFormatType.Currency };
                case "Fixed":
                    return new NumberFormat { FormatType = NumberFormatType.Number }; 
                case "Standard":
                    return new NumberFormat { FormatType = NumberFormatType.Number }; 
                case "Percent":
                    return NumberFormat.Percent;
                case "Scientific":
                    return new NumberFormat { FormatType = NumberFormatType.Scientific };
                // These names fall through to the default so their custom string is built by
                // ConvertToDotNetFormatString, keeping both conversions in step.
                case "Yes/No":
                case "True/False":
                case "On/Off":
                default:
                    var format = new NumberFormat {FormatType = NumberFormatType.Custom,
                        CustomFormat = ConvertToDotNetFormatString(mdxFormat)};
                    return format;
            }
        }

        /// <summary>
        /// Converts the given NumberFormat object into an MDX format string.
        /// </summary>
        /// <param name="numberFormat">The NumberFormat object to convert.</param>
        /// <returns>
        /// A format string.
        /// </returns>
        public static string ToMdxFormatString(this NumberFormat numberFormat)
        {
            // A null NumberFormat makes the switch value null, which matches no case and falls to
            // the default, so null yields null rather than "General Number".
            switch (numberFormat?.FormatType)
            {
                // Unknown maps to "General Number", so ToNumberFormat(null) then ToMdxFormatString
                // gives "General Number", not null.
                case NumberFormatType.Unknown:
                case NumberFormatType.General:
                    return "General Number";

                case NumberFormatType.Currency:
                    return "Currency";

                // Both "Fixed" and "Standard" map to Number on the way in, so the round trip
                // always comes back as "Standard".
                case NumberFormatType.Number:
                    return "Standard";

                case NumberFormatType.Percent:
                    return "Percent";

                case NumberFormatType.Scientific:
                    return "Scientific";

                case NumberFormatType.Custom:
                    var customString = numberFormat.CustomFormat;
                    // Compares against exactly what ConvertToDotNetFormatString builds for the
                    // named formats, so a NumberFormat made by ToNumberFormat("Yes/No") converts
                    // back to "Yes/No"; any other custom string is returned as it stands.
                    if (customString == FormattedNumberText.FormattedValue_Yes + ";;" + FormattedNumberText.FormattedValue_No)
                    {
                        return "Yes/No";
                    }
                    if (customString == FormattedNumberText.FormattedValue_True + ";;" + FormattedNumberText.FormattedValue_False)
                    {
                        return "True/False";
                    }
                    if (customString == FormattedNumberText.FormattedValue_On + ";;" + FormattedNumberText.FormattedValue_Off)
                    {
                        return "On/Off";
                    }
                    return customString;

                // Accounting formats return FormatStringForCustom, not CustomFormat, so the two
                // properties must not be confused when adding cases.
                case NumberFormatType.Accounting:
                    return numberFormat.FormatStringForCustom;

                default:
                    return null;
            }
        }
    }
}
