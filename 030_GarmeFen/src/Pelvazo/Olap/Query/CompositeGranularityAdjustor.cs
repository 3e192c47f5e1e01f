/*
 * Chains several granularity adjustors into one. Each adjustor receives the summary set returned
 * by the one before it, in the order given to the constructor, and the last result is returned.
 */
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
    public class CompositeGranularityAdjustor : ISummarySetGranularityAdjustor
    {
        private readonly ISummarySetGranularityAdjustor[] _summarySetGranularityAdjustors;
        
        public CompositeGranularityAdjustor(params ISummarySetGranularityAdjustor[] summarySetGranularityAdjustors)
        {
            _summarySetGranularityAdjustors = summarySetGranularityAdjustors;
        }

        public IMdxObject AdjustGranularityIfRequired(IMdxObject summarySet, System.Collections.Generic.IEnumerable<string> summarySetDimensionality, Axis axis, Axis oppositeAxis)
        {
            // With no adjustors the input comes back unchanged. The dimensionality and axes passed
            // to each step stay the same and are not updated between steps.
            foreach (var granularityAdjustor in _summarySetGranularityAdjustors)
                summarySet = granularityAdjustor.AdjustGranularityIfRequired(summarySet, summarySetDimensionality, axis, oppositeAxis);

            return summarySet;
        }
    }
}
