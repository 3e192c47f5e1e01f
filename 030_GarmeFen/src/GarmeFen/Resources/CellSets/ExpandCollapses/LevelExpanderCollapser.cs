/*
 * Base for level expand and collapse. It holds the level and finds the query axis whose
 * dimensionality contains the level's hierarchy.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public abstract class LevelExpanderCollapser : ExpanderCollapser
    {
        protected readonly IPelvazoLevel      Level;

        protected LevelExpanderCollapser(CellSetResource resource, IPelvazoLevel level) : base(resource)
        {
            Resource = resource;
            Level = level;
        }
        
        protected override int AxisIndex
        {
            // Each subclass returns without changes when this is below zero.
            get { return Resource.Query.Axes.IndexOf(axis => axis.Dimensionality.Contains(Level.HierarchyUniqueName)); }
        }
    }
}
