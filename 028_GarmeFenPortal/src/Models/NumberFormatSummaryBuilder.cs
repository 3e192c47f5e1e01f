/*
 * Describes a NumberFormat as a summary table of property rows, showing only the settings that
 * matter for its format type. BuildTable wraps the rows from BuildProperties in a single
 * TableNode. Both are iterators, so rows are built only when the caller enumerates them.
 */
namespace GarmeFen.Portal.Models
{
    using System.Collections.Generic;

    using Autofac.AttributeExtensions;

    using GarmeFen.Core.Localization;
    using GarmeFen.Portal.Controls;
    using GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;
    using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
    using Pelvazo.Olap;
    using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

    /// <summary>
    /// The class has no fields, so the one shared instance registered for
    /// INumberFormatSummaryBuilder carries no state between calls.
    /// </summary>
    [SingleInstance(As = new[] { typeof(INumberFormatSummaryBuilder) })]
    internal class NumberFormatSummaryBuilder : INumberFormatSummaryBuilder
    {
        public IEnumerable<ISummaryNode> BuildTable(NumberFormat item)
        {
            yield return new TableNode(BuildProperties(item));
        }

        public IEnumerable<PropertyRowNode> BuildProperties(NumberFormat numberFormat)
        {
            // The format type row always comes first. For example, a Currency format then gets
            // display units, decimal digits and currency symbol rows, while a Percent format gets
            // none of these.
            yield return new PropertyRowNode(
                ControlText.Label_NumberFormat,
                new ValueNode(numberFormat.FormatType.GetLocalized()));
            // A null custom format string is shown as an empty string rather than dropped.
            if (numberFormat.FormatType == NumberFormatType.Custom)
                {
                    yield return new PropertyRowNode(
                        ChartText.Label_CustomFormat,
                        new StringNode(numberFormat.CustomFormat ?? ""));
                }

            if (numberFormat.FormatType != NumberFormatType.Percent)
                {
                    yield return new PropertyRowNode(
                        ControlText.Label_DisplayUnits,
                        new ValueNode(numberFormat.DisplayUnits.GetLocalized()));
                }

            if (numberFormat.FormatType != NumberFormatType.General
                && numberFormat.FormatType != NumberFormatType.Custom
                && numberFormat.FormatType != NumberFormatType.Percent)
                {
                    yield return new PropertyRowNode(
                        ChartText.Label_DecimalDigits,
                        new ValueNode(numberFormat.NumberDecimalDigits.ToString()));
                }

            if (numberFormat.FormatType == NumberFormatType.Currency
                || numberFormat.FormatType == NumberFormatType.ReportingCurrency)
                {
                    yield return new PropertyRowNode(
                        ChartText.Label_CurrencySymbol,
                        new ValueNode(numberFormat.CurrencySymbol));
                }

            // The red negatives row appears only when the flag is set, so its BooleanNode always
            // shows true.
            if (numberFormat.HasRedNegatives)
                {
                yield return new PropertyRowNode(
                    PivotTableText.Label_RedNegatives,
                    new BooleanNode(numberFormat.HasRedNegatives));
                }
        }
    }
}
