/*
 * Flattens an evaluated scorecard view model into a print model. Headers are the scorecard's
 * visible columns except Weight, captioned from ColumnCaptions. Items are the item tree walked
 * depth-first with each parent before its children. Each item records its depth as its indent
 * count and holds one cell per printable column, built by the column builder.
 */
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
    using System.Collections.Generic;
    using System.Linq;
    using GarmeFen.Resources.Scorecards;
    using Pelvazo.Collections;
    using Pages.Printing;
    using Portal.Models.Scorecard;
    using Models;

    public class ScorecardPrintModelBuilder
        : IScorecardPrintModelBuilder
    {
        private readonly CompositeKpi scorecard;
        private readonly IScorecardItemColumnBuilder builder;

        public ScorecardPrintModelBuilder(CompositeKpi scorecard, IScorecardItemColumnBuilder builder)
        {
            this.scorecard = scorecard;
            this.builder = builder;
        }

        public ScorecardPrintModel Build(ScorecardViewModel viewModel)
        {
            return new ScorecardPrintModel
            {
                Headers = PrintableColumns.Select(CreateHeader).ToList(),
                Items = CreateItems(viewModel.ScorecardItems).ToList()
            };
        }

        /// <summary>
        /// Recomputed on every access, so headers and item cells both follow the current
        /// VisibleColumns, and Weight is never printed.
        /// </summary>
        private IEnumerable<string> PrintableColumns
        {
            get { return scorecard.VisibleColumns.Except("Weight".ToEnumerable()); }
        }

        private IEnumerable<ScorecardItemPrintModel> CreateItems(IEnumerable<ScorecardItemViewModel> items, int level = 0)
        {
            // A null list yields nothing, which ends the recursion at items whose Children is
            // null.
            return items?.SelectMany(item => CreateItems(item, level)) ?? Enumerable.Empty<ScorecardItemPrintModel>();
        }

        /// <summary>
        /// Example: P with children C1 and C2, where C1 has child G, yields P at 0, C1 at 1, G at
        /// 2, then C2 at 1.
        /// </summary>
        private IEnumerable<ScorecardItemPrintModel> CreateItems(ScorecardItemViewModel item, int level)
        {
            yield return CreateItem(item, level);

            var children = CreateItems(item.Children, level + 1);
            foreach (var child in children)
            {
                yield return child;
            }
        }

        private ScorecardItemColumnPrintModel CreateHeader(string columnName)
        {
            return new ScorecardItemColumnPrintModel
            {
                Name = columnName,
                Value = scorecard.ColumnCaptions[columnName].Value,
            };
        }

        private ScorecardItemPrintModel CreateItem(ScorecardItemViewModel item, int level)
        {
            return new ScorecardItemPrintModel
            {
                Indents = level,
                Values = PrintableColumns.Select(x => builder.Build(item, x)).ToList(),
            };
        }
    }
}
