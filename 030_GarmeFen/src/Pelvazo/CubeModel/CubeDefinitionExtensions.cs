using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace Pelvazo.CubeModel
{
    /// <summary>
    /// Method helpers for <see cref="ICubeDefinition"/>
    /// </summary>
    public static class CubeDefinitionExtensions
    {
        /// <summary>
        /// Returns the unique dimension names for the hierarchies specified.
        /// </summary>
        public static IEnumerable<string> GetDimensionUniqueNamesForHierarchies(this ICubeDefinition cubeDef, IEnumerable<string> hierarchies)
        {
            // Hierarchies the cube does not know yield null here and are dropped, so the result
            // can be shorter than the input and has no duplicates.
            return hierarchies.Select(h => cubeDef.GetHierarchy(h)?.DimensionUniqueName)
                              .NotNullOrEmpty()
                              .Distinct();
        }

        /// <summary>
        /// Determines if the <paramref name="potentialAscendantUniqueName"/> is an ascendant of the <paramref name="childUniqueName"/>.
        /// </summary>
        public static bool IsAscendant(this ICubeDefinition cubeDef, string potentialAscendantUniqueName, string childUniqueName)
        {
            IPelvazoMember potentialAscendantMember = cubeDef.GetMember(potentialAscendantUniqueName);
            IPelvazoMember childMember = cubeDef.GetMember(childUniqueName);
            return IsAscendant(cubeDef, potentialAscendantMember, childMember);
        }

        /// <summary>
        /// Determines if the member specified as <paramref name="potentialAscendant"/> is an ascendant of the member
        /// specified as <paramref name="child"/>.
        /// </summary>
        public static bool IsAscendant(this ICubeDefinition cubeDef, IPelvazoMember potentialAscendant, IPelvazoMember child)
        {
            // A null on either side, including a unique name the cube could not resolve, is
            // reported as not an ascendant rather than thrown.
            if (potentialAscendant == null || child == null)
            {
                return false;
            }

            // Members of different hierarchies can never be in one ancestry chain, so the walk is
            // skipped.
            if (potentialAscendant.Hierarchy != child.Hierarchy)
            {
                return false;
            }

            // The duplicate marker is removed so a marked copy of a member still matches the plain
            // parent names found in the chain.
            string ascendantUniqueName = AbstractPelvazoCellSetFactory.StripDuplicateMarker(potentialAscendant.UniqueName);
            // Walks upward one parent at a time and compares each parent name; the member itself
            // is never compared, so a member is not its own ascendant.
            return child.Iterate(m => cubeDef.GetMember(m.ParentUniqueName)).Select(m => m.ParentUniqueName).Contains(ascendantUniqueName);
        }


        /// <summary>
        /// Determines if the dimensionality specified represents a time hierarchy.
        /// </summary>
        /// <param name="dimensionality">
        /// Hierarchy unique names.
        /// </param>
        public static bool IsTimeHierarchy(this ICubeDefinition cubeDef, IEnumerable<string> dimensionality)
        {
            // Only a single hierarchy can count; an empty list or more than one hierarchy passes
            // the default on.
            return cubeDef.IsTimeHierarchy(dimensionality.SingleOrDefaultIfMore());
        }

        public static IPelvazoLevel GetFirstLevel(this ICubeDefinition cubeDef, string hierarchyUniqueName)
        {
            IPelvazoHierarchy hierarchy = cubeDef.GetHierarchy(hierarchyUniqueName);
            // Levels are sorted by number and, when the hierarchy has an All level, index 1 is
            // taken to skip it; a hierarchy with only an All level yields null.
            return cubeDef.GetLevels(hierarchyUniqueName).OrderBy(l => l.LevelNumber).ElementAtOrDefault(hierarchy.HasAllLevel ? 1 : 0);
        }

        /// <summary>
        /// Returns the <see cref="IPelvazoLevel"/> of <paramref name="member"/> in <paramref name="cubeDef"/>, or null when no member is given.
        /// </summary>
        [CanBeNull]
        public static IPelvazoLevel GetLevelForMember(this ICubeDefinition cubeDef, [CanBeNull] IPelvazoMember member)
        {
            return member == null ? null : cubeDef.GetLevel(member.Hierarchy, member.LNum);
        }

        /// <summary>
        /// With the given dimensionality determines the related measure, preferring the default measure.
        /// </summary>
        public static IPelvazoMeasure GetDefaultRelatedMeasure(this ICubeDefinition cubeDef, IReadOnlyCollection<string> dimensionality)
        {
            // The default measure wins whenever its measure group shares a dimension with the
            // dimensionality.
            if (DimensionalityRelatesToDefaultMeasure(cubeDef, dimensionality))
            {
                //we can just use the default measure
                return cubeDef.DefaultMeasure;
            }

            //check in order of earliest calculations, but get the first non-calculated measure
            var calculatedMeasures =
                from mgs in cubeDef.GetMeasureGroupRelationships()
                where mgs.Value.Intersect(GetDimensionNamesForHierarchies(cubeDef, dimensionality)).Any()
                from measure in cubeDef.GetMeasureGroupMeasures(mgs.Key)
                select measure;

            // Kept as a fallback so a calculated measure is returned only when no plain measure
            // relates.
            IPelvazoMeasure firstCalculatedMeasure = null;

            foreach (var measure in calculatedMeasures)
            {
                // A measure counts as calculated by its flag or by an aggregator in the Calculated
                // to DistinctCalculated range, which relies on the enum order of those values.
                if (measure.IsCalculated ||
                    measure.AggregatorType is >= MeasureAggregator.Calculated and <= MeasureAggregator.DistinctCalculated)
                {
                    if (firstCalculatedMeasure == null)
                    {
                        firstCalculatedMeasure = measure;
                    }
                    continue;
                }

                //return the first non-calculated measure that we found
                return measure;
            }

            //just return the very first calculated measure because that would have the lowest calculation order
            return firstCalculatedMeasure;
        }

        /// <summary>
        /// Gets whether the dimensionality specified relates back to the cube definition default measure through a measure group relationship.
        /// </summary>
        public static bool DimensionalityRelatesToDefaultMeasure(this ICubeDefinition cubeDef, IEnumerable<string> dimensionality)
        {
            // A default measure without a measure group, or whose group has no relationship entry,
            // never relates.
            return cubeDef.DefaultMeasure != null && cubeDef.DefaultMeasure.MeasureGroup.IsNotEmpty() &&
                   (cubeDef.GetMeasureGroupRelationships().Get(cubeDef.DefaultMeasure.MeasureGroup) ?? Array.Empty<string>()).Intersect(GetDimensionNamesForHierarchies(cubeDef, dimensionality)).Any();
        }

        /// <summary>
        /// Returns dimension names, not unique names, because measure group relationships are
        /// compared by name.
        /// </summary>
        private static IEnumerable<string> GetDimensionNamesForHierarchies(this ICubeDefinition cubeDef, IEnumerable<string> dimensionality)
        {
            return dimensionality.Select(h => cubeDef.GetHierarchy(h) != null ? cubeDef.GetDimension(cubeDef.GetHierarchy(h).DimensionUniqueName).Name : null)
                                 .NotNullOrEmpty()
                                 .Distinct();
        }
    }
}
