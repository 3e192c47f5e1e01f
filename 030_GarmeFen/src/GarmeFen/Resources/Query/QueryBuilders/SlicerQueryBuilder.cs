/*
 * Adds sets to a slicer query's Layers list, checking each set for more than one hierarchy before
 * it is added. Nothing in this class calculates dimensionality, so the check uses whatever the
 * part already carries.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryBuilders
{
    public class SlicerQueryBuilder : QueryBuilder
    {
        public SlicerQueryBuilder(SlicerQuery query, ICubeConnectionInfo connection) : base(query, connection)
        {
        }

        private SlicerQuery SlicerQuery
        {
            get { return (SlicerQuery) Query; }
        }

        public int AddLayerSet(ISet set, int index)
        {
            EnsureSingleHierarchy(set);

            return AddToSetList(SlicerQuery.Layers, set, index);
        }

        public int AddLayerSets(SetList sets, int index)
        {
            // All sets are checked before any is added, so one multi-hierarchy set stops the whole
            // batch.
            sets.Sets.ForEach(EnsureSingleHierarchy);

            return AddToSetList(SlicerQuery.Layers, sets, index);
        }


        public static void EnsureSingleHierarchy(IQueryPart queryPart)
        {
            // Only a count above one is rejected, so a part with no hierarchies passes.
            if (queryPart.Dimensionality.Count > 1)
            {
                throw new QueryPartDiagnosisException(queryPart.Guid,
                    "Slicer sets can only have a single hierarchy",
                    SlicerText.Error_MultiHierarchySet);
            }
        }
    }
}
