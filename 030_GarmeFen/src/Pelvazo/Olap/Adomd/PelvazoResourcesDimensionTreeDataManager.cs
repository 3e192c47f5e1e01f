/*
 * Extends the server-backed dimension tree with resources stored by the application: named sets,
 * calculated members and calculated measures are merged with what the base class returns. Each
 * resource search is scoped by organization, resource type, the connection's database name and a
 * parent unique name, and drops resources in other users' personal folders. Member lookup falls
 * back to reading a resource by id when the server can't resolve a name. Further methods list a
 * calculated member's child resources, evaluate a named set into members and find time expression
 * templates for a hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query.ExpressionTemplates;
using GarmeFen.Resources.Query.Sets;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Security;
using Pelvazo.Text;
using Pelvazo.Query.Connections;
using Pelvazo.CubeModel;

namespace Pelvazo.Olap.Adomd;

public class PelvazoResourcesDimensionTreeDataManager : GarmeFen.Resources.Olap.Connection.Adomd.DimensionTreeDataManager, IPelvazoResourcesDimensionTreeDataManager, IDimensionTreeDataManager
{
    public PelvazoResourcesDimensionTreeDataManager(ICubeConnectionInfo connectionInfo) : base(connectionInfo)
{
    }

    public override IEnumerable<IPelvazoNamedSet> GetNamedSets(string hierarchyUniqueName)
{
    // Server and application sets are combined before sorting, so the result is interleaved by
    // caption.
    return from p in base.GetNamedSets(hierarchyUniqueName).Concat(GetPelvazoNamedSets(hierarchyUniqueName))
        orderby p.Caption
        select p;
}

    public override IEnumerable<IPelvazoMember> GetMembersForParent(string parentUniqueName, int maxMemberCount, Search search)
{
    // Calculated members come first, sorted by caption, then server members in base order;
    // maxMemberCount and search reach only the base call.
    return GetCalculatedMembers(parentUniqueName).OrderBy(m => m.Caption).Concat(base.GetMembersForParent(parentUniqueName, maxMemberCount, search));
}

    public override IEnumerable<IPelvazoMeasure> GetMeasures()
{
    // Calculated measures, sorted by caption, come before the server's measures.
    return GetCalculatedMeasures().Concat(base.GetMeasures());
}

    public override IPelvazoMember GetMember(string uniqueName)
{
    var member = base.GetMember(uniqueName);
    // A name the server cannot resolve is treated as a resource id; a name that is not a Guid
    // gives null.
    if (member == null && Guid.TryParse(uniqueName, out var resourceId))
    {
        // Read under the current user; a null result leaves member null.
        var resource = GarmeFen.Core.Resources.SecureResourceService.Static.GetResourceForRead(resourceId, User.CurrentUser);
        if (resource is not null)
        {
            // The resource id becomes the unique name and its name the caption, marked as coming
            // from the application.
            member = new PelvazoMember(resource.Id.ToString(), resource.Description.Value, 0)
            {
                Caption = resource.Name.Value,
                ObjectSource = ObjectSource.Pelvazo
            };
        }
    }
    return member;
}

    private static ISearchFilter ChildOfHierarchy(string hierarchyUniqueName)
{
    return new ParentHierarchyUniqueNameFilter(hierarchyUniqueName);
}

    private IEnumerable<IPelvazoNamedSet> GetPelvazoNamedSets(string hierarchyUniqueName)
{
    // A missing current organization falls back to OrganizationId.Empty for the search.
    var pelvazoNamedSets = CurrentUserResourceService.Static
        .SearchAllResources(Organization.Current?.TypedId ?? OrganizationId.Empty,
        new CachedResourceTypeFilter(nameof(Pelvazo.Query.QueryParts.PelvazoNamedSet)),
            new ConnectionDatabaseFilter(ConnectionInfo.DatabaseName),
            ChildOfHierarchy(hierarchyUniqueName)
        )
            .OfType<Pelvazo.Query.QueryParts.PelvazoNamedSet>()
            .Where(r => r.Properties.NotInOtherPersonalFolders(User.CurrentUser))
            .OrderBy(ns => ns.Name.Value);
    // ToList runs the search once here; the set's name is used as both name and caption.
    return (from pelvazoNamedSet in pelvazoNamedSets
        select new Pelvazo.CubeModel.PelvazoNamedSet(pelvazoNamedSet.Id.ToString(), hierarchyUniqueName, pelvazoNamedSet.Name.Value, pelvazoNamedSet.Name.Value,
            pelvazoNamedSet.Description.Value, pelvazoNamedSet.DisplayFolder?.Value, ObjectSource.Pelvazo)).ToList();
}

    private static ISearchFilter ChildOf(string parentUniqueName)
{
    return new ParentSetComponentUniqueNameFilter(parentUniqueName);
}

    public IEnumerable<PelvazoCalculatedMemberMember> GetCalculatedMembers(string parentUniqueName)
{
    return GetCalculatedResource(parentUniqueName).Select(member => new PelvazoCalculatedMemberMember(member));
}

    private IEnumerable<IPelvazoMeasure> GetCalculatedMeasures()
{
    // "[Measures]" as the parent picks calculated members placed under measures; the measure group
    // is empty when none is set, and the format string is passed only when its type is known.
    return GetCalculatedResource("[Measures]").Select(pelvazoCalculatedMember => new PelvazoMeasure(pelvazoCalculatedMember.Id.ToString(), pelvazoCalculatedMember.Name.Value,
        pelvazoCalculatedMember.Name.Value, pelvazoCalculatedMember.Description.Value,
        pelvazoCalculatedMember.MeasureGroup != null ? pelvazoCalculatedMember.MeasureGroup.MeasureGroupName : string.Empty,
        pelvazoCalculatedMember.DisplayFolder?.Value, pelvazoCalculatedMember.NumberFormat is { FormatType: not NumberFormatType.Unknown } ? pelvazoCalculatedMember.NumberFormat.FormatString : null,
        MeasureAggregator.UnknownOrDax, null, ObjectSource.Pelvazo)).OrderBy(cm => cm.Caption);
}

    private IEnumerable<PelvazoCalculatedMember> GetCalculatedResource(string parentUniqueName)
{
    return CurrentUserResourceService.Static
            .SearchAllResources(Organization.Current?.TypedId ?? OrganizationId.Empty,
                new CachedResourceTypeFilter(nameof(PelvazoCalculatedMember)),
                new ConnectionDatabaseFilter( ConnectionInfo.DatabaseName),
                ChildOf(parentUniqueName)
        ).OfType<PelvazoCalculatedMember>()
        .Where(r => r.Properties.NotInOtherPersonalFolders(User.CurrentUser))
        .OrderBy(cm => cm.Name.Value);
}

    public IEnumerable<Resource> GetPelvazoCalculatedMemberChildren(Guid calculatedMemberId, string searchText)
{
    var connectionFilter = new ConnectionDatabaseFilter(ConnectionInfo.DatabaseName);
    // The text filter is added only for non-empty search text; the spread puts it after the
    // connection filter.
    ISearchFilter[] filters = searchText.IsNotEmpty() ? [new ResourceTextFilter(searchText)] : [];

    // The results are further matched on name, case-insensitively in the current culture; empty
    // search text matches every name, since Contains("") is true.
    return CurrentUserResourceService.Static
        .SearchChildResources(calculatedMemberId, [connectionFilter, ..filters])
        .Where(r => r.Name.Value.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
}

    public IEnumerable<IPelvazoMember> GetPelvazoNamedSetChildren(Guid namedSetId, int maxCount)
{
    // Returns empty when the id doesn't read as a named set or the set belongs to another
    // connection; otherwise it evaluates up to maxCount tuples and keeps each tuple's first
    // member, without nulls or duplicates.
    return SecureResourceService.Static.GetResourceForRead(namedSetId, User.CurrentUser) is not Pelvazo.Query.QueryParts.PelvazoNamedSet pelvazoNamedSet ||
           !pelvazoNamedSet.Connection.EqualsConnection(ConnectionInfo)
        ? []
        : PelvazoNamedSetEvaluator.GetMembers(pelvazoNamedSet, maxCount).Select(t=>t.Members.FirstOrDefault()).NotNull()
            .Distinct();
}

    public IEnumerable<Resource> GetTimeFunctions(string hierarchyUniqueName)
{
    var uniqueName = new Pelvazo.Query.QueryParts.Hierarchy( hierarchyUniqueName);
    // Matches expression templates that apply to this hierarchy as a time field, checked against
    // the connection's cube definition.
    var templateFilter = new QueryPartExpressionTemplateFilter(uniqueName, FieldType.Time, QueryLocation.Elsewhere,
        false, true, CubeDefinitionFactory.GetCubeDef(ConnectionInfo));       
    // When the switch is on, only system templates are searched.
    ISearchFilter[] systemFilters = ResourceSwitch.SystemFunctionsOnly.Enabled ? [new IsSystemResourceFilter(true)] : [];
    return CurrentUserResourceService.Static.SearchAllResources(
        Organization.Current?.TypedId ?? OrganizationId.Empty,
        [new CachedResourceTypeFilter("ExpressionTemplate"), ..systemFilters, templateFilter])
        .Where(r => r.Properties.NotInOtherPersonalFolders(User.CurrentUser)).ToList();
}    
}
