/*
 * Builds a composite granularity adjustor from two summary-set adjustors that share one cell-set
 * DOM generator: a general adjustor, which also gets the attribute chain helper and a new totals
 * filter level finder, and a parent-child adjustor.
 */
namespace Pelvazo.Olap.Query
{
    public class CompositeGranularityAdjustorFactory
    {
        private CellSetDomGenerator _cellSetDomGenerator;
        private IAttributeChainHelper _attributeChainHelper;
        public CompositeGranularityAdjustorFactory(CellSetDomGenerator cellSetDomGenerator, IAttributeChainHelper attributeChainHelper)
        {
            _cellSetDomGenerator = cellSetDomGenerator;
            _attributeChainHelper = attributeChainHelper;
        }
        /// <summary>
        /// Each call creates new adjustor instances, and only the generator and chain helper are
        /// shared between calls.
        /// </summary>
        public CompositeGranularityAdjustor Create()
        {
            var summarySetGranularityAdjustor = new SummarySetGranularityAdjustor(
                _cellSetDomGenerator, _cellSetDomGenerator, _attributeChainHelper, new TotalsFilterLevelFinder());
            var parentChildSummarySetGranularityAdjustor = new ParentChildSummarySetGranularityAdjustor(_cellSetDomGenerator, _cellSetDomGenerator);

            return new CompositeGranularityAdjustor(new ISummarySetGranularityAdjustor[] { summarySetGranularityAdjustor, parentChildSummarySetGranularityAdjustor });
        }
    }
}
