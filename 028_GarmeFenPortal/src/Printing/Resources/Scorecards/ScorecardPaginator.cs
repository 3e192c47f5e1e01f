/*
 * Splits a scorecard's items into page-sized print models that each repeat the headers. Usable
 * page height is the page height minus the header row and border heights, and the first page also
 * loses the title offset. Each page holds as many whole rows as fit that height.
 */
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pages.Printing;
    using GarmeFen.Resources.Printing;

    using static Pelvazo.Collections.CollectionExtensions;
    
    public class ScorecardPaginator
        : IScorecardPaginator
    {
        public IEnumerable<IScorecardPrintModel> Paginate(IScorecardPrintModel model, ScorecardMeasurement measurements,
            Pixels pageHeight, Pixels titleOffset)
        {
            // With no items, the model itself is returned as the only page.
            if (model.Items.None())
            {
                yield return model;
                yield break;
            }

            Pixels availableHeight = pageHeight - (Pixels)measurements.HeaderRowHeight - (Pixels)measurements.TotalBorderHeight;
            // Example: page 1000, header 40 and border 10 leave 950; a title offset of 100 leaves
            // 850, so with 25-pixel rows the first page takes 34 items and later pages take 38.
            int numFirstPageItems = (int)Math.Floor((availableHeight - titleOffset).Value / measurements.RowHeight);
            yield return new ScorecardPrintModel(model.Headers, model.Items.Take(numFirstPageItems).ToList());

            int numOtherPagesItems = (int)Math.Floor(availableHeight.Value / measurements.RowHeight);
            // Empty batches are turned into null and dropped, so no blank trailing page is
            // produced.
            IEnumerable<IEnumerable<ScorecardItemPrintModel>> batches = model.Items
                .Skip(numFirstPageItems)
                .Split(numOtherPagesItems)
                .Select(items => items.NullIfEmpty())
                .NotNull();

            foreach (IEnumerable<ScorecardItemPrintModel> batch in batches)
            {
                yield return new ScorecardPrintModel(model.Headers, batch.ToList());
            }
        }
    }
}
