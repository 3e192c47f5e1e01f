/*
 * Builds an Excel number format from a semicolon-separated format string, or from given positive,
 * negative and zero sections, so that cells round and scale the way the source values do. Each
 * public Create fills the four private section properties and then runs one pipeline that changes
 * them in order. The pipeline adds rounding-threshold conditions, quotes literal text suffixes in
 * the numeric sections, inserts thousand-scaling commas for the display unit, escapes the text
 * section, and optionally prefixes the negative section with [Red]. The finished properties are
 * copied into a new ExcelNumberFormat, so the properties only hold state between the steps of one
 * call.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core;
using Pelvazo.Olap;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables
{
    internal class ExcelNumberFormatFactory
    {
        /// <summary>
        /// Matches whitespace followed by a run of text with no semicolon that does not start with
        /// a quote and contains, ignoring case, at least one letter from the listed set; for
        /// example, "0.00 units" yields " " and "units".
        /// </summary>
        static readonly Regex LiteralTextSuffix = new Regex(@"(\s+)((?!"")(?=.*[acfijklopqrtuvwxz])[^;]+)",
                                                            RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase |
                                                            RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Each match is one non-space character, which EscapeNonSpaceCharacters prefixes with a
        /// backslash.
        /// </summary>
        static readonly Regex NonSpaceCharacter = new Regex(@"([^ ])", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        const string NonFormatLettersInExcel = "acfijklopqrtuvwxz";

        public ExcelNumberFormat Create(string formatString, DisplayUnitType displayUnit, bool hasRedNegatives)
        {
            // Sections missing from the string come back as null from ElementAtOrDefault, and the
            // decimal count is read from the positive section, so "#,#0.00;(#,#0.00)" gives 2.
            string[] components = formatString.Split(";");
            Positive = components.ElementAtOrDefault(0);
            Negative = components.ElementAtOrDefault(1);
            Zero = components.ElementAtOrDefault(2);
            Text = components.ElementAtOrDefault(3);
            return Create(GetDecimalDigitsFromFormatString(Positive), displayUnit, hasRedNegatives);
        }

        public ExcelNumberFormat Create(string formatString, int decimalDigits, DisplayUnitType displayUnit, bool hasRedNegatives)
        {
            // Splits the string like the first overload, but uses the caller's decimal count
            // instead of reading one from the positive section.
            string[] components = formatString.Split(";");
            Positive = components.ElementAtOrDefault(0);
            Negative = components.ElementAtOrDefault(1);
            Zero = components.ElementAtOrDefault(2);
            Text = components.ElementAtOrDefault(3);
            return Create(decimalDigits, displayUnit, hasRedNegatives);
        }

        public ExcelNumberFormat Create(string positive, string negative, string zero, int decimalDigits, DisplayUnitType displayUnit, bool hasRedNegatives)
        {
            // Leaves the text section null, so the text-escaping step is skipped.
            return Create(positive, negative, zero, null, decimalDigits, displayUnit, hasRedNegatives);
        }

        private ExcelNumberFormat Create(string positive, string negative, string zero, string text, int decimalDigits, DisplayUnitType displayUnit,
                                         bool hasRedNegatives)
        {
            Positive = positive;
            Negative = negative;
            Zero = zero;
            Text = text;
            return Create(decimalDigits, displayUnit, hasRedNegatives);
        }

        private ExcelNumberFormat Create(int decimalDigits, DisplayUnitType displayUnit, bool hasRedNegatives)
        {
            // The rounding step runs first because it rewrites whole sections and prepends
            // conditions such as "[>=0.005]". [Red] is added last, so it never passes through the
            // suffix-quoting regex.
            EnsureDecimalDigitRoundingMatchesBi(decimalDigits);
            UpdateFormatSections(WrapLiteralTextSuffixesInQuotes);
            UpdateFormatSections(section => EnsureDisplayValueFormattingMatchesBI(section, displayUnit));
            // The text section is not included in UpdateFormatSections, so it is escaped instead
            // of quoted or scaled.
            if (Text != null)
            {
                Text = EscapeNonSpaceCharacters(Text);
            }
            if (CoreSwitch.RedNegativeNumberFormatting.Enabled && hasRedNegatives)
            {
                SetupRedNegative();
            }
            return new ExcelNumberFormat
            {
                Positive = Positive,
                Negative = Negative,
                Zero = Zero,
                Text = Text
            };
        }

        private void SetupRedNegative()
        {
            // With no negative section, the positive one is reused with a leading minus, so "#,#0"
            // becomes "[Red]-#,#0". This can only happen when the rounding step was skipped,
            // because that step always leaves Negative non-empty.
            if (Negative.IsNullOrEmpty())
            {
                Negative = "-" + Positive;
            }
            Negative = "[Red]" + Negative;
        }

        /// <summary>
        /// Returns the number of decimal digits used in the format string
        /// </summary>
        /// <param name="formatSection">single format string section e.g [#,#0.00;-#,#0.00;#,#0.00] or [#,#0.00]</param>
        /// <returns>Number of decimal digits to display in the cell</returns>
        private static int GetDecimalDigitsFromFormatString(string formatSection)
        {
            if (formatSection == null)
            {
                return 0;
            }
            // Counts the run of '#' and '0' after the last period. For "0.0#%" the count is 2 and
            // stops at "%"; a section with no period gives 0.
            int indexOfPeriod = formatSection.LastIndexOf('.');
            if (indexOfPeriod < 0)
            {
                return 0;
            }
            return formatSection.Skip(indexOfPeriod + 1).TakeWhile(x => x == '#' || x == '0').Count();
        }

        private string Positive { get; set; }
        private string Negative { get; set; }
        private string Zero { get; set; }
        private string Text { get; set; }

        /// <summary>
        /// Gets the number of valid components
        /// </summary>
        private int NumberOfSections
        {
            get
            {
                // Text is counted as well, so a four-section string gives 4 and takes the last
                // branch of EnsureDecimalDigitRoundingMatchesBi.
                int count = 0;
                if (Positive != null)
                {
                    count++;
                }
                if (Negative != null)
                {
                    count++;
                }
                if (Zero != null)
                {
                    count++;
                }
                if (Text != null)
                {
                    count++;
                }
                return count;
            }
        }

        private void EnsureDecimalDigitRoundingMatchesBi(int decimalDigits)
        {
            // With one section, the negative is the positive with a leading minus and the zero
            // reuses the positive. With two, the zero reuses the positive. Any other count uses
            // the three sections as they are.
            if (NumberOfSections == 1)
            {
                EnsureDecimalDigitRoundingMatchesBi(decimalDigits, Positive, "-" + Positive, Positive);
            }
            else if (NumberOfSections == 2)
            {
                EnsureDecimalDigitRoundingMatchesBi(decimalDigits, Positive, Negative, Positive);
            }
            else
            {
                EnsureDecimalDigitRoundingMatchesBi(decimalDigits, Positive, Negative, Zero);
            }
        }

        private void UpdateFormatSections(Func<string, string> update)
        {
            // The text section is never passed to update.
            if (Positive != null)
            {
                Positive = update(Positive);
            }
            if (Negative != null)
            {
                Negative = update(Negative);
            }
            if (Zero != null)
            {
                Zero = update(Zero);
            }
        }

        private void EnsureDecimalDigitRoundingMatchesBi(int decimalDigits, string positive, string negative, string zero)
        {
            // A decimal count of zero or less leaves every section untouched.
            if (decimalDigits <= 0)
            {
                return;
            }
            // The threshold is half of the last shown decimal. With 2 digits it is "0." + "0" +
            // "05" = "0.005", giving "[>=0.005]#,#0.00" and "[<=-0.005]-#,#0.00".
            string min = "0." + new string('0', decimalDigits - 1) + "05";
            Positive = "[>=" + min + "]" + positive;
            Negative = "[<=-" + min + "]" + negative;
            // Values between the two thresholds fall through to the third section, which gets a
            // leading "#".
            Zero = "#" + zero;
        }

        private static string WrapLiteralTextSuffixesInQuotes(string format)
        {
            // Puts quotes around the matched text and keeps the whitespace before it, so "0.00
            // units" becomes 0.00 "units".
            return LiteralTextSuffix.Replace(format, "$1\"$2\"");
        }

        private static string EscapeNonSpaceCharacters(string str)
        {
            // A text section already wrapped in quotes is returned unchanged. Otherwise every
            // non-space character gets a backslash, so "N/A" becomes "\N\/\A".
            if (str.StartsWith(@"""", StringComparison.OrdinalIgnoreCase) && str.EndsWith(@"""", StringComparison.OrdinalIgnoreCase))
            {
                return str;
            }
            return NonSpaceCharacter.Replace(str, @"\$1");
        }

        private static string EnsureDisplayValueFormattingMatchesBI(string formatString, DisplayUnitType displayUnit)
        {
            if (!Enum.IsDefined(typeof(DisplayUnitType), displayUnit)) // the composite units (MillionThousand, ThousandHundred) are not in this version's DisplayUnitType
            {
                // Unsupported by analysis services
                return formatString;
            }
            string displayUnitValue = DisplayUnit.StringValue(displayUnit);
            // Only the last "0" directly followed by the unit string S is rewritten. For Millions,
            // "#,#0" + S becomes "#,#0,," + "\" + S, where the commas scale the value and the
            // backslash makes the first character of S literal.
            return formatString.ReplaceLastOccurrence("0" + displayUnitValue, "0" + ThousandsSeparators(displayUnit) + @"\" + displayUnitValue);
        }

        private static string ThousandsSeparators(DisplayUnitType displayUnit)
        {
            string separator;
            // Each comma placed after the digits divides the shown value by a thousand; any other
            // unit gets no commas.
            switch (displayUnit)
            {
                case DisplayUnitType.Thousands:

                    separator = ",";
                    break;
                case DisplayUnitType.Millions:

                    separator = ",,";
                    break;
                case DisplayUnitType.Billions:

                    separator = ",,,";
                    break;
                default:

                    separator = string.Empty;
                    break;
            }
            return separator;
        }
    }
}
