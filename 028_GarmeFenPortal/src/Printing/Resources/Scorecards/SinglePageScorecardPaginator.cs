/*
 * Paginator that never splits: it yields the given model as its only page and ignores the
 * measurements, page height and title offset.
 */
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
    using System.Collections.Generic;
    using Pages.Printing;
    using GarmeFen.Resources.Printing;

    public class SinglePageScorecardPaginator : IScorecardPaginator
    {
        public IEnumerable<IScorecardPrintModel> Paginate(IScorecardPrintModel model, ScorecardMeasurement measurements, Pixels pageHeight, Pixels titleOffset)
        {
            yield return model;
        }
    }
}
