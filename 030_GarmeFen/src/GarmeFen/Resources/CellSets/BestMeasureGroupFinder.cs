/*
 * Chooses the measure group for a drill-through cell set from a list of filters by trying three
 * sources in turn and using the first non-null result. First comes the first non-boolean measure
 * group named by the filters' sets, then the group that Best picks from the dimensions those sets
 * use, and last the group of the cube's default measure. The last step throws when the default
 * measure is calculated.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Resources.Query;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using Pelvazo.Collections.Threading;

namespace GarmeFen.Resources.CellSets
{
    public class BestMeasureGroupFinder
    {
        private readonly DrillThroughCellSet drillThroughCellSet;

        public BestMeasureGroupFinder(DrillThroughCellSet drillThroughCellSet)
        {
            this.drillThroughCellSet = drillThroughCellSet;
        }

        public MeasureGroup BestMeasureGroup(List<IFilter> filters)
        {
            // Each filter's Sets collection serves as a query part for both lookups below.
            var filterSetLists = filters.Select(f => f.Sets).ToList();

            var suggestedMeasureGroup =
                // try all the measure groups in the filters to find a valid one
                MeasureGroupNames.GetNonBooleanMeasureGroupNames(filterSetLists, drillThroughCellSet.Connection).FirstOrDefault()
                // try the common dimensions to find a valid measure group
                ?? ApplicableMeasureGroup(filterSetLists, drillThroughCellSet.CubeDef)
                // try the default measure
                ?? DefaultMeasureGroup(drillThroughCellSet.CubeDef);

            // A name always reaches this point, because the default lookup either returns one or
            // throws.
            return new MeasureGroup(suggestedMeasureGroup);
        }

        /// <summary>
        /// Bracketed dimension names such as "[Date]" become "Date" to match the relationship
        /// values. Groups are then counted per matching dimension: with dimensions A and B, G1
        /// relating to both and G2 to A, G1 counts 2 and G2 counts 1. Best chooses from these
        /// groups, and ?.Key yields null when it returns no group.
        /// </summary>
        private static string ApplicableMeasureGroup(IEnumerable<IQueryPart> queryParts, ICubeDefinition cubeDef)
        {
            return
                queryParts.SelectMany(qp => qp.Dimensionality)
                  .Distinct()
                  .Select(hierarchy => cubeDef.GetHierarchy(hierarchy).DimensionUniqueName.Trim(new[] { '[', ']' }))
                  .ToList()
                  .SelectMany(d => cubeDef.GetMeasureGroupRelationships().Where(kv => kv.Value.Contains(d)))
                  .GroupBy(kv => kv.Key)
                  .Best(g => g.Count())
                  ?.Key;
        }

        private static string DefaultMeasureGroup(ICubeDefinition cubeDef)
        {
            var measure = cubeDef.DefaultMeasure;
            // A calculated default measure cannot be drilled through or filtered on, so the lookup
            // stops with this error.
            if (measure.IsCalculated)
            {
                throw new FilterByCalculationException(CalculationFilterErrorCode.CubeCalculatedMember,
                    "Drillthrough on cube calculated member", QueryText.Error_CannotDrillthroughOrFilterOnACubeCalculatedMember);
            }
            return measure.MeasureGroup;
        }
    }
}
