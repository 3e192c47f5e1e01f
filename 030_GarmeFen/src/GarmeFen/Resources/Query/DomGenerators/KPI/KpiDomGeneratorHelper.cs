using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Query.DomGenerators.KPI
{
    public static class KpiDomGeneratorHelper
    {
        /// <summary>
        /// Returns true if queryPart contains time dimensionality
        /// and is a single member or a set of time levels
        /// </summary>
        /// <param name="queryPart">query part to check</param>
        /// <param name="cubeDef">cube definition used for calculated member check</param>
        public static bool IsTimeMemberOrSet(
            this IQueryPart queryPart,
            ICubeDefinition cubeDef)
        {
            // Exactly one dimensionality is required; parts spanning several hierarchies are never
            // treated as time parts.
            return queryPart.Dimensionality.Count == 1
                && (IsTimeDimensionalityMember(queryPart, cubeDef)
                    || IsTimeDimensionalitySet(queryPart, cubeDef));
        }

        /// <summary>
        /// Returns true if queryPart query part contains time dimensionality
        /// and is a single member
        /// </summary>
        private static bool IsTimeDimensionalityMember(
            IQueryPart queryPart, ICubeDefinition cubeDef)
        {
            var member = queryPart as IMember;
            // A calculated time member is excluded, so no previous-period template is added to it.
            return member != null
                   && cubeDef.IsTimeHierarchy(member.Dimensionality)
                   && !IsCubeCalculatedMember(member, cubeDef);
        }

        /// <summary>
        /// Returns true if the queryPart is calculated in the cube.
        /// </summary>
        private static bool IsCubeCalculatedMember(IMember member, ICubeDefinition cubeDef)
        {
            var memberWithUniqueName = member as IHasAUniqueName;
            if (memberWithUniqueName != null) {
                // A member unknown to the cube definition counts as not calculated.
                return cubeDef.GetMember(memberWithUniqueName.UniqueName)?.IsCalculated ?? false;
            }
            // Members without a unique name cannot be looked up and are treated as not calculated.
            return false;
        }

        /// <summary>
        /// Returns true if queryPart query part contains time dimensionality
        /// and is a simple set (that contain atleast one level)
        /// </summary>
        private static bool IsTimeDimensionalitySet(IQueryPart queryPart, ICubeDefinition cubeDef)
        {
            // simple means not a set component container, it has some set components

            // HACK: This should be checked more intelligently, check if set contains
            // at least one level and only filters are found in the set, these
            // components are added as by default by UI even for a single operator,
            // for example [Time] .Children
            bool isSimpleSetWithLevel = queryPart is ISet && !IsSingleSetComponent(queryPart);
            // Sets qualify only on a time hierarchy and only when they are not a container without
            // templates.
            return cubeDef.IsTimeHierarchy(queryPart.Dimensionality) && isSimpleSetWithLevel;
        }

        /// <summary>
        /// Returns true if the queryPart is a set container
        /// that does not contain multiple components
        /// </summary>
        private static bool IsSingleSetComponent(IQueryPart queryPart)
        {
            // True only for a SetComponentContainerSet with no template instances; any other part
            // gives false.
            return queryPart.IfIs<SetComponentContainerSet>(
                sc => sc.TemplateInstances.None());
        }
    }
}
