using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    /// <summary>
    /// Registered as one shared instance for the container, so it must hold no per-call state; all
    /// three collaborators are injected and only read.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISummaryDiffer) })]
    public class SummaryDiffer : ISummaryDiffer
    {
        private readonly ISummaryTreeComparer summaryComparer;
        private readonly ISummaryChangeComparer changeComparer;
        private readonly DifferenceNodes.IComparisonToSummaryTranslator comparisonToSummaryTranslator;

        public SummaryDiffer(ISummaryTreeComparer summaryComparer, ISummaryChangeComparer changeComparer, DifferenceNodes.IComparisonToSummaryTranslator comparisonToSummaryTranslator)
        {
            this.summaryComparer = summaryComparer;
            this.changeComparer = changeComparer;
            this.comparisonToSummaryTranslator = comparisonToSummaryTranslator;
        }

        public IEnumerable<ISummaryNode> DifferenceSummary(IEnumerable<ISummaryNode> fromItems, IEnumerable<ISummaryNode> toItems)
        {
            var difference = summaryComparer.BuildDifferenceTree(fromItems, toItems);
            return comparisonToSummaryTranslator.ConvertToSummary(difference, DifferenceNodes.DifferenceType.Diff);
        }

        // Null inputs are treated as missing stages rather than errors; the checks run in order
        // previous, updated, base, so an earlier null short-circuits the later ones.
        public IEnumerable<ISummaryNode> ConflictSummary(IReadOnlyCollection<ISummaryNode> baseItems, IReadOnlyCollection<ISummaryNode> previousItems, IReadOnlyCollection<ISummaryNode> updatedItems, IReadOnlyCollection<ISummaryNode> finalItems)
        {
            // If previous is null - assume that items have been deleted and a new item has been
            //  added in its place.
            if (previousItems == null)
                return finalItems;

            // If updated is null - assume that items have been deleted (since previous is not null)
            //  and exchange final items for updated items (same as previously)
            if (updatedItems == null)
            {
                var beginning = summaryComparer.BuildConflictTree(previousItems, finalItems);
                return comparisonToSummaryTranslator.ConvertToSummary(beginning, DifferenceNodes.DifferenceType.Conflict);
            }

            // If base is null - assume that previous items have been defined as the items used to derive
            //  the change set we are attempting to apply.
            if (baseItems == null)
            {
                var previousToUpdated = summaryComparer.BuildConflictTree(previousItems, updatedItems);
                var updatedToFinal = summaryComparer.BuildConflictTree(updatedItems, finalItems);
                // The numeric argument passed to CompareChanges is 3 here and 4 in the full
                // three-stage path below; each call site keeps its own value.
                var comparedChanges = changeComparer.CompareChanges(previousToUpdated, updatedToFinal, 3);
                return comparisonToSummaryTranslator.ConvertToSummary(comparedChanges, DifferenceNodes.DifferenceType.Conflict);
            }

            // With every stage present, base-to-previous and base-to-updated are compared first,
            // then that result is compared with updated-to-final.
            var baseToPrevious = summaryComparer.BuildConflictTree(baseItems, previousItems);
            var baseToUpdated = summaryComparer.BuildConflictTree(baseItems, updatedItems);
            var updatedToFinal2 = summaryComparer.BuildConflictTree(updatedItems, finalItems);

            var comparedChanges1 = changeComparer.CompareChanges(baseToPrevious, baseToUpdated, 3);
            var comparedChanges2 = changeComparer.CompareChanges(comparedChanges1, updatedToFinal2, 4);
            return comparisonToSummaryTranslator.ConvertToSummary(comparedChanges2, DifferenceNodes.DifferenceType.Conflict);
        }
    }
}
