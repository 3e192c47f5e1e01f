/*
 * Base for subtotal expand and collapse. It requires a non-null tuple and locates the axis using
 * only the first hierarchy in the tuple's dimensionality.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public abstract class SubtotalExpanderCollapser : ExpanderCollapser
    {
        protected readonly PelvazoTuple Tuple;

        protected SubtotalExpanderCollapser(CellSetResource resource, PelvazoTuple tuple) : base(resource)
        {
            Tuple = tuple ?? throw new ArgumentNullException(nameof(tuple));
        }
        
        protected override int AxisIndex
        {
            // First throws if the tuple's dimensionality is empty.
            get { return Resource.Query.Axes.IndexOf(axis => axis.Dimensionality.Contains(Tuple.Dimensionality.First())); }
        }
    }
}
