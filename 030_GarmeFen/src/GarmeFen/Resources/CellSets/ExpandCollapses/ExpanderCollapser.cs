/*
 * Base class for expanding or collapsing one axis of a cell-set resource. A subclass supplies
 * AxisIndex. The protected properties use it to pick that axis's collapsed members, expansions and
 * hidden tuples from the resource, and the matching axis from the query.
 */
using System;
using System.Collections.Generic;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public abstract class ExpanderCollapser
    {
        protected CellSetResource Resource;
        
        protected abstract int AxisIndex { get; }

        protected ExpanderCollapser(CellSetResource resource)
        {
            this.Resource = resource ?? throw new ArgumentNullException(nameof(resource));
        }

        /// <summary>
        /// These are re-read from Resource on every access rather than cached, so they always
        /// reflect the resource's current lists.
        /// </summary>
        protected IList<IPelvazoMember> CollapsedMembers => Resource.CollapsedMembers[AxisIndex];
        protected IList<IExpansion> Expansions => Resource.Expansions[AxisIndex];
        protected ICubeDefinition CubeDefinition => Resource.CubeDef;
        protected Axis Axis => Resource.Query.Axes[AxisIndex];
        protected AnalysisQuery Query => Resource.Query;
        protected List<PelvazoTuple> HiddenTuples => Resource.HiddenTuples[AxisIndex];
    }
}
