using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// Refreshes dimensionality during a post-order walk of a query (children before their
    /// parent): a part without a fixed dimensionality, or one whose dimensionality was only
    /// percolated, gets what the calculator finds by running it; a reference part takes the
    /// dimensionality of the part it points at among the query's parts, and ReferenceUpdated says
    /// that one changed, so the caller walks again. Written from MdxQuery, AnalysisQuery and
    /// DimensionalityCalculator.
    /// </summary>
    public class DimensionalityCalculatorContainer
    {
        private readonly DimensionalityCalculator _calculator;
        private readonly IReadOnlyList<IQueryPart> _queryParts;

        public DimensionalityCalculatorContainer(DimensionalityCalculator calculator, IEnumerable<IQueryPart> queryParts)
        {
            _calculator = calculator;
            _queryParts = queryParts.Where(qp => qp != null).ToList();
        }

        public bool ReferenceUpdated { get; set; }

        public bool RefreshDimensionalityPostTraverseProcess(IQueryPart queryPart, bool childrenPostProcessResult)
        {
            if (queryPart is ReferenceQueryPart reference)
            {
                var target = _queryParts.RecurseOnQueryParts(qp => qp.Guid == reference.ReferenceId).FirstOrDefault();
                if (target != null && !target.Dimensionality.SequenceEqual(reference.Dimensionality))
                {
                    reference.Dimensionality.Init(target.Dimensionality);
                    ReferenceUpdated = true;
                }
                return false;
            }

            if (queryPart.MustExecuteForDimensionality && (queryPart.Dimensionality.None() || queryPart.DimensionalityPercolated))
            {
                queryPart.Dimensionality.Init(_calculator.Calculate(queryPart));
                queryPart.DimensionalityPercolated = false;
            }
            return false;
        }
    }
}
