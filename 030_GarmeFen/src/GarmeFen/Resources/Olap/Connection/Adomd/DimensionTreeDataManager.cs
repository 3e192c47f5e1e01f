/*
 * Serves the dimension tree of one cube from two sources. Structure such as dimensions,
 * hierarchies, levels, named sets and measures comes from the cube definition. Member lists are
 * fetched through an ADOMD data manager. Both sources are obtained from the connection info given
 * at construction. Named sets, level members, child members and measures drop any object whose
 * unique name carries the Pelvazo member marker, and measures are then collapsed so each source
 * measure appears once.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Olap.Connection.Adomd
{
    /// <summary>
    ///     This just uses adomd to query the cube without bothering with AMO annotations
    /// </summary>
    public class DimensionTreeDataManager : IDimensionTreeDataManager
    {
        public DimensionTreeDataManager(ICubeConnectionInfo connectionInfo)
        {
            ConnectionInfo = connectionInfo;
        }

        protected ICubeConnectionInfo ConnectionInfo { get; }

        /// <summary>
        /// Expression-bodied, so every read calls CubeDefinitionFactory.GetCubeDef afresh;
        /// GetHierarchies reads it once for the name list and again for each hierarchy.
        /// </summary>
        private ICubeDefinition CubeDef => CubeDefinitionFactory.GetCubeDef(ConnectionInfo);

        /// <summary>
        /// Likewise asks StaticAdomdDataManagerFactory for a manager on every member query.
        /// </summary>
        private IAdomdDataManager AdomdDataManager => StaticAdomdDataManagerFactory.CreateAdomdDataManager(ConnectionInfo);

        public virtual IEnumerable<IPelvazoNamedSet> GetNamedSets(string hierarchyUniqueName) => CubeDef.GetNamedSets(hierarchyUniqueName)
            .Where(NotDeployedPelvazoObject).OrderBy(ns => ns.Caption);

        public virtual IEnumerable<IPelvazoMember> GetMembersForLevel(string levelUniqueName, int levelNumber
            , int maxMemberCount, Search search) =>
            AdomdDataManager.GetMembersForLevel(levelUniqueName, maxMemberCount, search).Where(NotDeployedPelvazoObject);

        public virtual IEnumerable<IPelvazoMember> GetMembersForParent(string parentUniqueName, int maxMemberCount, Search search) =>
            AdomdDataManager.GetMembersForParent(parentUniqueName, maxMemberCount, search).Where(NotDeployedPelvazoObject);

        public virtual IEnumerable<IPelvazoMeasure> GetMeasures()
        {
            var allMeasures = CubeDef.Measures.Where(NotDeployedPelvazoObject);
            return CombineHistoricalMeasures(allMeasures);
        }

        /// <summary>
        /// Measures are grouped by the source unique name that QueryPart derives, so a measure and
        /// its historical counterpart land in one group of two and only the historical one is kept.
        /// A group for which IsSingular holds yields its single measure as is. A group of two or
        /// more must hold at least one historical name, since First throws otherwise.
        /// </summary>
        private static IEnumerable<IPelvazoMeasure> CombineHistoricalMeasures(IEnumerable<IPelvazoMeasure> allMeasures)
        {
            // We need name of source measure to tell if a measure is historical or not,
            // so group by source measure, then pick the historical measure where a group holds more than one
            var finalMeasures = allMeasures
                .GroupBy(m => QueryPart.HistoricalMeasureSourceUniqueName(m.UniqueName))
                .Select(ms => ms.IsSingular() ? ms.Single() : ms.First(m => QueryPart.IsHistoricalMeasureUniqueName(m.UniqueName)))
                .ToList();
            return finalMeasures;
        }

        public virtual IPelvazoMember GetMember(string uniqueName) => CubeDef.GetMember(uniqueName);

        public virtual IEnumerable<IPelvazoDimension> GetDimensions() => CubeDef.Dimensions;

        public virtual IPelvazoHierarchy GetHierarchy(string hierarchy) => CubeDef.GetHierarchy(hierarchy);

        public virtual IEnumerable<IPelvazoHierarchy> GetHierarchies(string dimensionIdUniqueName) => CubeDef.GetHierarchies(dimensionIdUniqueName)
            .Select(un => CubeDef.GetHierarchy(un));

        public virtual bool IsTimeHierarchy(string hierarchyUniqueName) => CubeDef.IsTimeHierarchy(hierarchyUniqueName);

        public virtual IPelvazoLevel GetLevel(string hierarchyUniqueName) => CubeDef.GetLevel(hierarchyUniqueName);

        public virtual IEnumerable<IPelvazoLevel> GetLevels(string hierarchyUniqueName) => CubeDef.GetLevels(hierarchyUniqueName);

        public virtual IEnumerable<IPelvazoMemberProperty> GetLevelMemberProperties(string levelUniqueName) => CubeDef.GetLevelMemberProperties(levelUniqueName);

        /// <summary>
        /// Shared filter for named sets, members and measures: an object is kept only when its
        /// unique name does not contain QueryConstants.PelvazoMemberMarker.
        /// </summary>
        private static bool NotDeployedPelvazoObject(IUniqueNameCubeObject cubeObject)
        {
            return !cubeObject.UniqueName.Contains(QueryConstants.PelvazoMemberMarker);
        }
    }
}
