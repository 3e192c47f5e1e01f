using Pelvazo.Attributes;
using Pelvazo.Localization;
using Pelvazo.Query;

namespace Pelvazo.Olap
{
    [LocalizableEnum(typeof(FormattedNumberText))]
    [TypeScriptEnum("Pelvazo.Resources")]
    public enum NumberFormatType
    {
        /// The cube provides a format string to indicate the formatting of cell values.
        Cube,
        /// <summary>
        /// Values are implicit, Cube 0 through Inherit 9, so inserting or reordering members
        /// changes every later numeric value.
        /// </summary>
        Unknown,    //Not specified
        Custom,

        General,
        Number,
        Currency,
        Accounting,
        Percent,
        Scientific,
        Inherit,
        /// <summary>
        /// A date, formatted with the current formatting culture (FormattedNumberFactory).
        /// </summary>
        DateTime,
        // Named by 028's NumberFormatSummaryBuilder (a currency shown in the reporting currency); appended.
        ReportingCurrency,
        // Named by 028's PivotTableOptionProvider (another version: the currency symbol is editable for it too); appended.
        LocalCurrency,
    }
}
