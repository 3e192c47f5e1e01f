using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using SerilogTracing;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Olap.Connection.Adomd;
using Pelvazo.Collections;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Text;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot;

/// <summary>
/// Registered as a single shared instance behind IDimensionTreeBuilder, so concurrent Build calls
/// use the same object; each call creates its own data manager and lookups.
/// </summary>
[SingleInstance(As = new[] { typeof(IDimensionTreeBuilder) })]
public class DimensionTreeBuilder : IDimensionTreeBuilder
{
    private readonly ISecureResourceService _resourceService;
    private readonly IOrganizationSource _organizationSource;
    private readonly ILogger _logger;

    public DimensionTreeBuilder(
        ISecureResourceService resourceService,
        IOrganizationSource organizationSource,
        ILogger logger)
    {
        _resourceService     = resourceService;
        _organizationSource  = organizationSource;
        _logger              = logger;
    }

    public virtual DimensionTree Build(
        CopilotContext context,
        ICubeConnectionInfo connection,
        Pelvazo.Query.CubeModel.ICubeDefinition cubeDef)
    {
        // Disposing the activity at the end of the using block ends the trace span, so the span
        // with its Database, Cube and ServerId properties covers the whole build, including the
        // resource searches.
        using (_logger.ForContext("Database", connection.DatabaseName)
                      .ForContext("Cube",     connection.CubeName)
                      .ForContext("ServerId", connection.ServerConnectionInfo.Id)
                      .StartActivity("Building dimension tree"))
        {
            // The decorator wraps the base data manager, so every later GetMeasures,
            // GetDimensions, GetHierarchies and GetLevels call goes through the hidden-object
            // filter.
            IPelvazoResourcesDimensionTreeDataManager dataManager =
                new PelvazoResourcesDimensionTreeDataManager(connection);

            // If the connection hides hidden objects, filter them out.
            if (!connection.ServerConnectionInfo.ShowHiddenObjects)
                dataManager = new HiddenObjectsRemovedPelvazoResourcesDimensionTreeDataManager(dataManager);

            ILookup<string, PelvazoNamedSet> namedSetsByHierarchy = FindNamedSets(context, connection);
            // Calculated members are bucketed once here; each member lands in exactly one bucket,
            // and the three parts are passed to separate builders below.
            PositionedCalcMembers calcMembers = PositionCalcMembers(FindCalculatedMemberResources(context, connection));

            MeasureGroupNode[] measureGroups = BuildMeasureGroups(
                dataManager, calcMembers.ByMeasureGroup, connection, cubeDef);

            // Members with neither a usable parent component nor a measure group become top-level
            // nodes instead of being nested anywhere.
            CalculatedMemberNode[] unattachedMembers = calcMembers.Unattached
                .Select(cm => ToCalculatedMemberNode(cm, connection))
                .ToArray();

            DimensionNode[] dimensions = BuildDimensions(
                dataManager, cubeDef, connection, namedSetsByHierarchy, calcMembers.ByHierarchy);

            return new DimensionTree
            {
                MeasureGroups             = measureGroups,
                UnattachedCalculatedMembers = unattachedMembers,
                Dimensions                = dimensions
            };
        }
    }

    /// <summary>
    /// Loads the organization's NamedSet resources for the connection's database, indexed by
    /// the single entry of their parent hierarchy's dimensionality. Only named sets whose
    /// parent hierarchy has a single-entry dimensionality are kept.
    /// </summary>
    private ILookup<string, PelvazoNamedSet> FindNamedSets(CopilotContext context, ICubeConnectionInfo connection)
    {
        ISearchFilter[] filters = new ISearchFilter[] {
            new CachedResourceTypeFilter("PelvazoNamedSet"),
            new ConnectionDatabaseFilter(connection.DatabaseName)
        };

        // The lookup key must equal a hierarchy's UniqueName for BuildHierarchies to attach the
        // set; sets with a null parent hierarchy or a dimensionality failing IsSingular are
        // dropped here.
        return _resourceService.SearchAllResources(_organizationSource.Organization.TypedId, context.User, filters)
            .OfType<PelvazoNamedSet>()
            .Where(ns => ns.ParentHierarchy?.Value is { } parent && parent.Dimensionality.IsSingular())
            .ToLookup(ns => ns.ParentHierarchy.Value!.Dimensionality.Single());
    }

    /// <summary>
    /// Loads the organization's PelvazoCalculatedMember resources for the connection's database.
    /// The caller positions each one into dimension / measure-group / unattached buckets.
    /// </summary>
    private PelvazoCalculatedMember[] FindCalculatedMemberResources(CopilotContext context, ICubeConnectionInfo connection)
    {
        ISearchFilter[] filters = new ISearchFilter[] {
            new CachedResourceTypeFilter("PelvazoCalculatedMember"),
            new ConnectionDatabaseFilter(connection.DatabaseName)
        };

        // OfType discards any returned resource that is not a PelvazoCalculatedMember, even if the
        // type filter lets one through.
        return _resourceService.SearchAllResources(_organizationSource.Organization.TypedId, context.User, filters)
            .OfType<PelvazoCalculatedMember>()
            .ToArray();
    }

    /// <summary>
    /// Decomposes a flat collection of resource calc members into three groups based on
    /// where they live in the cube:
    /// hierarchy membership takes precedence over measure-group membership; everything
    /// else (no parent set component AND no measure group) is unattached.
    /// </summary>
    private static PositionedCalcMembers PositionCalcMembers(
        IReadOnlyList<PelvazoCalculatedMember> calculatedMembers)
    {
        List<(string HierarchyUniqueName, PelvazoCalculatedMember Member)> byHierarchy = new();
        List<(string MeasureGroupName, PelvazoCalculatedMember Member)> byMeasureGroup = new();
        List<PelvazoCalculatedMember> unattached = new();

        foreach (PelvazoCalculatedMember cm in calculatedMembers)
        {
            // Order matters: a member whose parent component is the [Measures] hierarchy fails
            // this test and falls through to the measure-group branch. For example, a member under
            // [Product].[Category] goes to byHierarchy, one under [Measures] with MeasureGroup
            // "Sales" goes to byMeasureGroup, and one under [Measures] with no measure group is
            // unattached.
            if (cm.ParentSetComponent.Value is IHasAUniqueName parent and not Hierarchy { UniqueName: "[Measures]" })
                byHierarchy.Add((parent.UniqueName, cm));
            else if (cm.MeasureGroup is { } measureGroup)
                byMeasureGroup.Add((measureGroup.MeasureGroupName, cm));
            else
                unattached.Add(cm);
        }

        // Lookups are used because indexing an ILookup with a missing key yields an empty
        // sequence, which lets the builders index by any hierarchy or measure group without
        // checks.
        return new PositionedCalcMembers(
            byHierarchy.ToLookup(x => x.HierarchyUniqueName, x => x.Member),
            byMeasureGroup.ToLookup(x => x.MeasureGroupName, x => x.Member),
            unattached.ToArray());
    }

    /// <summary>
    /// Builds <see cref="MeasureGroupNode"/>s from the union of measure groups discovered
    /// via base measures (from the cube) and PelvazoCalculatedMember resources (so a measure
    /// group with no base measures but real calc members still shows up).
    /// </summary>
    private static MeasureGroupNode[] BuildMeasureGroups(
        IPelvazoResourcesDimensionTreeDataManager dataManager,
        ILookup<string, PelvazoCalculatedMember> calcMembersByMeasureGroup,
        ICubeConnectionInfo connection,
        Pelvazo.Query.CubeModel.ICubeDefinition cubeDef)
    {
        // Relationships are keyed by measure group unique name, which is why RelatedDimensionsFor
        // is called with groupUniqueName rather than groupKey.
        IReadOnlyDictionary<string, IReadOnlyList<string>> relationships = cubeDef.GetMeasureGroupRelationships();
        // Measures whose ObjectSource is Server, and measures with an empty MeasureGroup, are left
        // out; the rest are grouped by measure group name.
        IReadOnlyDictionary<string, IReadOnlyList<IPelvazoMeasure>> baseMeasuresByGroup = dataManager.GetMeasures()
            .Where(m => m.ObjectSource != ObjectSource.Server)
            .Where(m => m.MeasureGroup.IsNotEmpty())
            .GroupBy(g => g.MeasureGroup!)
            .ToDictionary(g => g.Key, g => (IReadOnlyList<IPelvazoMeasure>)g.ToList());

        // Distinct merges groups named by both sources, so a group with base measures and
        // calculated members appears once; a group known only from calculated members still gets a
        // node.
        return baseMeasuresByGroup.Keys.Concat(calcMembersByMeasureGroup.Select(g => g.Key))
            .Distinct()
            .Select(groupKey =>
            {
                // The cube may not define a group with this name; then cubeGroup is null, the
                // unique name falls back to the name itself, and Description becomes empty.
                IPelvazoMeasureGroup? cubeGroup = cubeDef.GetMeasureGroup(groupKey);
                string groupUniqueName = cubeGroup?.UniqueName ?? groupKey;
                // No base measures for the key gives a null here, which becomes an empty Measures
                // array below.
                IReadOnlyList<IPelvazoMeasure>? baseMeasures = baseMeasuresByGroup.Get(groupKey);

                MeasureGroupNode groupNode = new MeasureGroupNode
                {
                    Link               = NodeLink(cubeGroup?.Caption, groupKey, connection, NodeType.MeasureGroup, groupUniqueName),
                    UniqueName         = groupUniqueName,
                    Name               = groupKey,
                    Description        = cubeGroup?.Description ?? string.Empty,
                    RelatedDimensions  = RelatedDimensionsFor(relationships, groupUniqueName),
                    Measures           = (baseMeasures ?? Array.Empty<IPelvazoMeasure>())
                                            .Select(m => ToMeasureNode(m, connection)).ToArray(),
                    CalculatedMembers  = calcMembersByMeasureGroup[groupKey]
                                            .Select(cm => ToCalculatedMemberNode(cm, connection)).ToArray()
                };
                return groupNode;
            })
            .ToArray();
    }

    /// <summary>
    /// Wraps the related dimension names of a measure group in brackets to form dimension
    /// unique names. Returns an empty array when the cube has no relationship configured
    /// for the measure group.
    /// </summary>
    private static string[] RelatedDimensionsFor(
        IReadOnlyDictionary<string, IReadOnlyList<string>> relationships,
        string measureGroupUniqueName) =>
        relationships.TryGetValue(measureGroupUniqueName, out IReadOnlyList<string>? dims)
            ? dims.Select(d => $"[{d}]").ToArray()
            : Array.Empty<string>();

    // Base measures keep their own unique name as the link identifier, unlike calculated members,
    // which use the resource id.
    private static MeasureNode ToMeasureNode(IPelvazoMeasure m, ICubeConnectionInfo connection) =>
        new()
        {
            Link         = NodeLink(m.Caption, m.Name, connection, NodeType.Measure, m.UniqueName),
            MeasureGroup = m.MeasureGroup,
            UniqueName   = m.UniqueName,
            Name         = m.Name
        };

    private static DimensionNode[] BuildDimensions(
        IPelvazoResourcesDimensionTreeDataManager dataManager,
        Pelvazo.Query.CubeModel.ICubeDefinition cubeDef,
        ICubeConnectionInfo connection,
        ILookup<string, PelvazoNamedSet> namedSetsByHierarchy,
        ILookup<string, PelvazoCalculatedMember> calcMembersByHierarchy)
    {
        // The [Measures] dimension is excluded because measures are already listed under their
        // measure groups.
        IPelvazoDimension[] dimensions = dataManager.GetDimensions()
            .Where(d => d.UniqueName != "[Measures]")
            .ToArray();

        Dictionary<string, string> rolePlayingDimensions = RolePlayingDimensionGroups(dimensions);

        // RolePlayGroupKey is the canonical name for dimensions in a role-playing group, and
        // IsCanonicalRolePlay is true only when that canonical name is the dimension's own name.
        return dimensions.Select(dim => new DimensionNode
        {
            Link                 = NodeLink(dim.Caption, dim.Name, connection, NodeType.Dimension, dim.UniqueName),
            UniqueName           = dim.UniqueName,
            Description          = dim.Description,
            Name                 = dim.Name,
            Hierarchies          = BuildHierarchies(
                                       dataManager, cubeDef, dim.UniqueName, connection,
                                       namedSetsByHierarchy, calcMembersByHierarchy),
            RolePlayGroupKey     = rolePlayingDimensions.Get(dim.Name),
            IsCanonicalRolePlay  = rolePlayingDimensions.Get(dim.Name) == dim.Name
        }).ToArray();
    }

    /// <summary>
    /// Identifies role-playing dimension groups via the cube's <c>MasterName</c> property —
    /// dimensions sharing a non-empty MasterName are considered aliases of one another.
    /// Returns a dictionary mapping each dimension's Name to the canonical Name for its
    /// alias group; each canonical Name maps to itself. Dimensions that aren't part of any
    /// role-playing group are not included.
    /// </summary>
    private static Dictionary<string, string> RolePlayingDimensionGroups(IPelvazoDimension[] dimensions)
    {
        IPelvazoDimension[] rolePlayingDimensions = dimensions.Where(d => d.MasterName.IsNotEmpty()).ToArray();
        // ToDictionary needs unique dimension names among role-playing dimensions. Example: "Order
        // Date" and "Ship Date" with MasterName "Date" give {Order Date: Date, Ship Date: Date}.
        Dictionary<string, string> result = rolePlayingDimensions.ToDictionary(d => d.Name, d => d.MasterName!);
        // The indexer is used instead of Add, so a canonical name that is already a key (a
        // dimension named "Date" whose MasterName is "Date") is overwritten rather than throwing;
        // the example above then gains Date: Date.
        foreach (string grouping in rolePlayingDimensions.Select(d => d.MasterName!).Distinct())
            result[grouping] = grouping;
        return result;
    }

    private static HierarchyNode[] BuildHierarchies(
        IPelvazoResourcesDimensionTreeDataManager dataManager,
        Pelvazo.Query.CubeModel.ICubeDefinition cubeDef,
        string dimensionUniqueName,
        ICubeConnectionInfo connection,
        ILookup<string, PelvazoNamedSet> namedSetsByHierarchy,
        ILookup<string, PelvazoCalculatedMember> calcMembersByHierarchy) =>
        dataManager.GetHierarchies(dimensionUniqueName)
            .Select(hierarchy =>
            {
                // Only attribute hierarchies skip the GetLevels call; every other origin has its
                // levels fetched.
                bool isAttribute = hierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy;
                return new HierarchyNode
                {
                    Link               = NodeLink(hierarchy.Caption, hierarchy.Name, connection, NodeType.Hierarchy, hierarchy.UniqueName),
                    UniqueName         = hierarchy.UniqueName,
                    Name               = hierarchy.Name,
                    IsAttributeHierarchy = isAttribute,
                    // Levels are not fetched for attribute hierarchies.
                    Levels             = isAttribute
                                            ? Array.Empty<LevelNode>()
                                            : dataManager.GetLevels(hierarchy.UniqueName)
                                                 .Select((level, i) => new LevelNode
                                                 {
                                                     Link       = NodeLink(level.Caption, level.Name, connection, NodeType.Level, level.UniqueName),
                                                     Ordinal    = i,
                                                     UniqueName = level.UniqueName,
                                                     Name       = level.Name
                                                 }).ToArray(),
                    NamedSets          = NamedSetsForHierarchy(
                                            cubeDef, hierarchy.UniqueName, connection,
                                            namedSetsByHierarchy[hierarchy.UniqueName]),
                    CalculatedMembers  = calcMembersByHierarchy[hierarchy.UniqueName]
                                            .Select(cm => ToCalculatedMemberNode(cm, connection)).ToArray()
                };
            }).ToArray();

    /// <summary>
    /// Combines a hierarchy's cube-defined named sets with the saved named-set resources
    /// scoped to that hierarchy. Cube sets come first.
    /// </summary>
    private static NamedSetNode[] NamedSetsForHierarchy(
        Pelvazo.Query.CubeModel.ICubeDefinition cubeDef,
        string hierarchyUniqueName,
        ICubeConnectionInfo connection,
        IEnumerable<PelvazoNamedSet> namedSets)
    {
        // Each call queries the cube definition for this one hierarchy, so the cube is asked once
        // per hierarchy.
        IReadOnlyList<IPelvazoNamedSet> cubeSets = cubeDef.GetNamedSets(hierarchyUniqueName);

        // Each saved resource is rebuilt as a cube-model named set marked ObjectSource.Server;
        // ToNamedSetNode uses that mark to make it a portal set and to try to recover its resource
        // id.
        IEnumerable<Pelvazo.CubeModel.PelvazoNamedSet> portalSets = namedSets.Select(ns =>
            new Pelvazo.CubeModel.PelvazoNamedSet(
                ns.Id.ToString(), hierarchyUniqueName,
                ns.Name.Value, ns.Name.Value,
                ns.Description.Value, ns.DisplayFolder?.Value,
                ObjectSource.Server));

        return cubeSets.Concat(portalSets).Select(ns => ToNamedSetNode(ns, connection)).ToArray();
    }

    // Server-source sets become PortalNamedSet nodes and all others CubeNamedSet nodes; the node
    // type also appears in the link path.
    private static NamedSetNode ToNamedSetNode(IPelvazoNamedSet ns, ICubeConnectionInfo connection)
    {
        // Server-source sets are saved PelvazoNamedSet resources whose UniqueName is the
        // resource Guid.
        bool isServerSource = ns.ObjectSource == ObjectSource.Server;
        // ResourceId stays null for cube sets, and also for a server-source set whose UniqueName
        // does not parse as a Guid.
        Guid? resourceId    = isServerSource && Guid.TryParse(ns.UniqueName, out Guid parsed) ? parsed : (Guid?)null;
        NodeType nodeType   = isServerSource ? NodeType.PortalNamedSet : NodeType.CubeNamedSet;

        return new NamedSetNode
        {
            Link          = NodeLink(ns.Caption, ns.Name, connection, nodeType, ns.UniqueName),
            ResourceId    = resourceId,
            UniqueName    = ns.UniqueName,
            Name          = ns.Name,
            Source        = ns.ObjectSource,
            DisplayFolder = ns.DisplayFolderPath
        };
    }

    // Caption is passed as null, so the link label is always the member's Name, and the link
    // identifier is the resource id string.
    private static CalculatedMemberNode ToCalculatedMemberNode(PelvazoCalculatedMember cm, ICubeConnectionInfo connection) =>
        new()
        {
            Link          = NodeLink(null, cm.Name.Value, connection, NodeType.CalculatedMember, cm.Id.ToString()),
            ResourceId    = cm.Id,
            Name          = cm.Name.Value,
            DisplayFolder = cm.DisplayFolder?.Value ?? string.Empty
        };

    /// <summary>
    /// Renders a navigable cube:// link for a tree node.
    /// </summary>
    public static string NodeLink(
        string? caption,
        string name,
        ICubeConnectionInfo connection,
        NodeType nodeType,
        string identifier)
    {
        // A null, empty or whitespace-only caption falls back to the name. For example, caption
        // null and name "Sales" give the label "Sales".
        string label = string.IsNullOrWhiteSpace(caption) ? name : caption!;
        return $"[{label}](cube://{connection.ServerConnectionInfo.Id}/{connection.DatabaseName.EncodeForUriPath()}/{nodeType}/{identifier.EncodeForUriPath()})";
    }

    /// <summary>
    /// Result of decomposing the flat collection of PelvazoCalculatedMembers into three
    /// buckets by where they live in the cube: under a specific hierarchy, under a
    /// specific measure group, or attached to nothing in particular.
    /// </summary>
    private record PositionedCalcMembers(
        ILookup<string, PelvazoCalculatedMember> ByHierarchy,
        ILookup<string, PelvazoCalculatedMember> ByMeasureGroup,
        PelvazoCalculatedMember[] Unattached);
}
