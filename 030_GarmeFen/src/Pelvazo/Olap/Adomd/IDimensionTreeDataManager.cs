/*
 * Declares dimension-tree metadata lookups for dimensions, hierarchies, levels, members, measures,
 * named sets and level member properties, plus a time-hierarchy check.
 */
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Olap.Adomd
{
    public interface IDimensionTreeDataManager
    {
        IEnumerable<IPelvazoNamedSet> GetNamedSets(string hierarchyUniqueName);
        /// <summary>
        /// Takes a level number as well as the level's unique name. maxMemberCount and search match
        /// the parent lookup below.
        /// </summary>
        IEnumerable<IPelvazoMember> GetMembersForLevel(string levelUniqueName, int levelNumber, int maxMemberCount, Search search);
        IEnumerable<IPelvazoMember> GetMembersForParent(string parentUniqueName, int maxMemberCount, Search search);
        IEnumerable<IPelvazoMeasure> GetMeasures();
        IPelvazoMember GetMember(string uniqueName);
        IEnumerable<IPelvazoDimension> GetDimensions();
        IPelvazoHierarchy GetHierarchy(string hierarchy);
        IEnumerable<IPelvazoHierarchy> GetHierarchies(string dimensionIdUniqueName);
        bool IsTimeHierarchy(string hierarchyUniqueName);
        IPelvazoLevel GetLevel(string hierarchyUniqueName);
        IEnumerable<IPelvazoLevel> GetLevels(string hierarchyUniqueName);
        IEnumerable<IPelvazoMemberProperty> GetLevelMemberProperties(string levelUniqueName);        
    }
}
