/*
 * Wraps another dimension tree data manager and drops objects flagged as hidden from three
 * listings: measures, dimensions and hierarchies. Every other call is forwarded to the inner
 * manager unchanged, including lookups of a single member, hierarchy or level by name. The filters
 * are lazy LINQ Where clauses, so the inner sequence is fetched and filtered each time a result is
 * enumerated.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Olap.Connection.Adomd;

public class HiddenObjectsRemovedPelvazoResourcesDimensionTreeDataManager : IPelvazoResourcesDimensionTreeDataManager
{
    private IPelvazoResourcesDimensionTreeDataManager _innerDataManager;

    public HiddenObjectsRemovedPelvazoResourcesDimensionTreeDataManager(IPelvazoResourcesDimensionTreeDataManager innerDataManager)
    {
        _innerDataManager = innerDataManager;
    }

    public IEnumerable<IPelvazoNamedSet> GetNamedSets(string hierarchyUniqueName)
    {
        return _innerDataManager.GetNamedSets(hierarchyUniqueName);
    }

    public IEnumerable<IPelvazoMember> GetMembersForLevel(string levelUniqueName, int levelNumber, int maxMemberCount, Search search)
    {
        return _innerDataManager.GetMembersForLevel(levelUniqueName, levelNumber, maxMemberCount, search);
    }

    public IEnumerable<IPelvazoMember> GetMembersForParent(string parentUniqueName, int maxMemberCount, Search search)
    {
        return _innerDataManager.GetMembersForParent(parentUniqueName, maxMemberCount, search);
    }

    public IEnumerable<IPelvazoMeasure> GetMeasures()
    {
        // Drops measures whose IsHidden is true. For example, an inner list of three measures with
        // one hidden yields two.
        return _innerDataManager.GetMeasures().Where(measure => !measure.IsHidden);
    }

    public IPelvazoMember GetMember(string uniqueName)
    {
        return _innerDataManager.GetMember(uniqueName);
    }

    public IEnumerable<IPelvazoDimension> GetDimensions()
    {
        // Filters dimensions the same way. GetHierarchies below still returns the visible
        // hierarchies of a hidden dimension when that dimension is named directly.
        return _innerDataManager.GetDimensions().Where(dimension => !dimension.IsHidden);
    }

    public IPelvazoHierarchy GetHierarchy(string hierarchy)
    {
        // Not filtered, so a hidden hierarchy is still returned when requested by its unique name.
        return _innerDataManager.GetHierarchy(hierarchy);
    }

    public IEnumerable<IPelvazoHierarchy> GetHierarchies(string dimensionIdUniqueName)
    {
        // Checks only each hierarchy's own IsHidden flag, not that of its dimension.
        return _innerDataManager.GetHierarchies(dimensionIdUniqueName).Where(hierarchy => !hierarchy.IsHidden);
    }

    public bool IsTimeHierarchy(string hierarchyUniqueName)
    {
        return _innerDataManager.IsTimeHierarchy(hierarchyUniqueName);
    }

    public IPelvazoLevel GetLevel(string hierarchyUniqueName)
    {
        return _innerDataManager.GetLevel(hierarchyUniqueName);
    }

    public IEnumerable<IPelvazoLevel> GetLevels(string hierarchyUniqueName)
    {
        return _innerDataManager.GetLevels(hierarchyUniqueName);
    }

    public IEnumerable<IPelvazoMemberProperty> GetLevelMemberProperties(string levelUniqueName)
    {
        return _innerDataManager.GetLevelMemberProperties(levelUniqueName);
    }

    public IEnumerable<PelvazoCalculatedMemberMember> GetCalculatedMembers(string parentUniqueName)
    {
        return _innerDataManager.GetCalculatedMembers(parentUniqueName);
    }

    public IEnumerable<Resource> GetPelvazoCalculatedMemberChildren(Guid calculatedMemberId, string searchText)
    {
        return _innerDataManager.GetPelvazoCalculatedMemberChildren(calculatedMemberId, searchText);
    }

    public IEnumerable<IPelvazoMember> GetPelvazoNamedSetChildren(Guid namedSetId, int maxCount)
    {
        return _innerDataManager.GetPelvazoNamedSetChildren(namedSetId, maxCount);
    }

    public IEnumerable<Resource> GetTimeFunctions(string hierarchyUniqueName)
    {
        return _innerDataManager.GetTimeFunctions(hierarchyUniqueName);
    }
}
