/*
 * Builds the children of a lazily expanded OLAP cube tree. Each request passes a node id, which is
 * parsed into a node manager holding the node type, cube connection and cube definition, and a
 * switch on that type picks a fetch method. Fetch methods read metadata from the cube definition,
 * or query members, measures and named sets through a data manager, then turn each object into a
 * DimensionTreeNode whose id encodes its type and unique name so that a later expansion is routed
 * back here. Adomd errors during fetching are logged and give no children, and results the server
 * did not filter are filtered by a case-insensitive regex on node text. Display folders are
 * derived from backslash-separated paths, so each expansion shows one folder level.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Serilog;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Olap.Connection.Adomd;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Reflection;
using Pelvazo.Text;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls.TreeViews;
using GarmeFen.Presentation.DimensionTree;

namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees;

/// <summary>
/// Keeps no per-node state between calls: each call rebuilds a node manager from the id string, so
/// a node id must carry everything needed to expand that node later.
/// </summary>
public class DimensionTreePopulationStrategy : TreeNodePopulationStrategy
{
    /// <summary>
    /// Resolves every node icon through ImagePath.
    /// </summary>
    private IDimensionTreeImagePathProvider imagePathProvider;
    /// <summary>
    /// Level and member queries ask for one row more than this value, and IgnoreChildLimit reports
    /// that only those two node types are subject to it.
    /// </summary>
    private readonly TreeViewChildLimit childLimit;

    public DimensionTreePopulationStrategy(IDimensionTreeImagePathProvider pathProvider,
        TreeViewChildLimit treeViewChildLimit)
    {
        imagePathProvider = pathProvider;
        childLimit = treeViewChildLimit;
    }

    /// <summary>
    /// The root id uses -1 for both numeric parts and is rebuilt on every access.
    /// </summary>
    public override string RootNodeId => DimensionTreeNodeManager.BuildNodeId(NodeType.Root, -1, -1, "Dimension Tree");

    public override string RootTreeViewNodeType => typeof(DimensionTreeNode).FullName;

    /// <summary>
    /// The root node has an id and a cube icon but no text.
    /// </summary>
    public override TreeViewNode CreateRootNode()
    {
        return new DimensionTreeNode { NodeId = RootNodeId, ImageContentPath = ImagePath(DimensionTreeImage.Cube) };
    }

    /// <summary>
    /// Returns nothing for a non-root node without a connection, otherwise fetches through
    /// SafeFetchNodeChildren and then applies the search as a regex unless the fetch already
    /// filtered on the server.
    /// </summary>
    protected override IEnumerable<TreeViewNode> FetchNodeChildren(string nodeId, SearchContext? searchContext, bool forceRefresh)
    {
        var nodeRef = CreateNodeManager(nodeId);
        // The root is let through even without a connection because FetchCubeNode checks the
        // connection itself and yields nothing when it is absent.
        if (nodeRef.NodeType != NodeType.Root && nodeRef.CubeConnection == null) // Because the non cube nodes *have* a cube connection and can use the error handling below!
        {
            return Array.Empty<TreeViewNode>();
        }

        var fetchResult = SafeFetchNodeChildren(searchContext, forceRefresh, nodeRef);
        // Level and member fetches set NodesArePreFiltered, so their server-side Contains search
        // is not applied a second time as a regex.
        if (!fetchResult.NodesArePreFiltered && searchContext != null && !searchContext.IsEmpty)
        {
            // The search text is used as a regex pattern with a one-second match timeout; a
            // pattern that does not parse throws ArgumentException here, and a timeout throws
            // RegexMatchTimeoutException during matching.
            var searchRegex = new Regex(searchContext.SearchExpression, RegexOptions.IgnoreCase | RegexOptions.Compiled, TimeSpan.FromSeconds(1));
            // Where is deferred, so matching runs only when the caller enumerates the result.
            return fetchResult.Nodes.Where(n => searchRegex.IsMatch(n.Text));
        }

        return fetchResult.Nodes;
    }

    /// <summary>
    /// Turns a null result (an unhandled node type) and an AdomdException thrown while the fetch
    /// runs into an empty result. Several fetch methods return lazy sequences, so work they do
    /// during enumeration happens after this method has returned.
    /// </summary>
    private FetchResult SafeFetchNodeChildren(SearchContext? searchContext, bool forceRefresh, DimensionTreeNodeManager nodeRef)
    {
        try
        {
            return FetchNodeChildren(searchContext, forceRefresh, nodeRef) ?? EmptyFetchResult;
        }
        catch (Microsoft.AnalysisServices.AdomdClient.AdomdException ex)
        {
            // GetType reports the runtime type, so a subclass name appears in the log.
            Log.Warning(ex, "An error occurred in {TypeName}", GetType().Name);
            return EmptyFetchResult;
        }
    }

    /// <summary>
    /// Maps each expandable node type to its fetch method. Node types not listed, such as measures,
    /// member properties and server named sets, return null, which SafeFetchNodeChildren turns into
    /// no children.
    /// </summary>
    protected FetchResult? FetchNodeChildren(SearchContext? searchContext, bool forceRefresh, DimensionTreeNodeManager nodeRef)
    {
        switch (nodeRef.NodeType)
        {
            case NodeType.Root:
                return new FetchResult(FetchRootChildren(forceRefresh, nodeRef));
            case NodeType.Cubes:
                return new FetchResult(FetchCubeChildren(nodeRef));
            case NodeType.Dimension:
                return new FetchResult(FetchDimensionChildren(nodeRef));
            case NodeType.DimensionHierarchy:
                return new FetchResult(FetchHierarchyChildren(nodeRef));
            case NodeType.HierarchyLevel:
                return new FetchResult(FetchLevelChildren(nodeRef, searchContext)) { NodesArePreFiltered = true };
            case NodeType.Member:
                return new FetchResult(FetchMemberChildren(nodeRef, searchContext)) { NodesArePreFiltered = true };
            case NodeType.DimensionDisplayFolder:
                return new FetchResult(FetchDisplayFolderChildren(nodeRef));
            case NodeType.MeasureGroup:
                return new FetchResult(FetchMeasureGroupChildren(nodeRef));
            case NodeType.Attributes:
                return new FetchResult(FetchDimensionAttributeChildren(nodeRef));
            case NodeType.MemberPropertiesFolder:
                return new FetchResult(FetchMemberPropertiesFolderChildren(nodeRef));
            default:
                return null;
        }
    }

    /// <summary>
    /// A new empty result is created on every access.
    /// </summary>
    private static FetchResult EmptyFetchResult => new FetchResult(Array.Empty<TreeViewNode>());

    /// <summary>
    /// Returns false only for level and member nodes, the two types whose queries request
    /// childLimit.Value + 1 rows; every other node type ignores the limit.
    /// </summary>
    public override bool IgnoreChildLimit(string nodeId)
    {
        var nodeRef = CreateNodeManager(nodeId);
        return nodeRef.NodeType != NodeType.HierarchyLevel && nodeRef.NodeType != NodeType.Member;
    }

    /// <summary>
    /// The root's only possible child is the cube node.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchRootChildren(bool forceRefresh, DimensionTreeNodeManager nodeRef)
    {
        return FetchCubeNode(forceRefresh, nodeRef);
    }

    private IEnumerable<TreeViewNode> FetchCubeChildren(DimensionTreeNodeManager nodeRef)
    {
        return FetchDimensionNodes(nodeRef);
    }

    /// <summary>
    /// Each call creates a factory over the shared connection manager singleton, so the cube
    /// connection and definition on the result come from that shared cache and the node id.
    /// </summary>
    protected static DimensionTreeNodeManager CreateNodeManager(string nodeId)
    {
        var factory = new DimensionTreeNodeManagerFactory(DimensionTreeConnectionManager.Instance);
        return factory.Create(nodeId);
    }

    private IEnumerable<TreeViewNode> FetchDimensionChildren(DimensionTreeNodeManager nodeRef)
    {
        // The measures dimension is shown as measure groups, folders, measures and named sets
        // rather than hierarchies; Distinct with TreeViewNodeComparer merges display-folder nodes
        // that share a caption.
        if (nodeRef.DimensionUniqueName == "[Measures]")
        {
            return FetchMeasuresChildren(nodeRef).Distinct(new TreeViewNodeComparer());
        }

        return FetchHierarchyNodes(nodeRef, nodeRef.DimensionUniqueName, string.Empty);
    }

    /// <summary>
    /// Measure-derived nodes come first, then the named sets of the measures dimension that sit at
    /// the top folder level.
    /// </summary>
    protected IEnumerable<TreeViewNode> FetchMeasuresChildren(DimensionTreeNodeManager nodeRef)
    {
       return FetchMeasureNodes(nodeRef).Concat(FetchNamedSetNodes(nodeRef, "[Measures]", string.Empty));
    }

    /// <summary>
    /// The node id carries the folder identifier, which is decoded back into a display folder whose
    /// type picks the branch; a type not handled in the switch gives no children.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchDisplayFolderChildren(DimensionTreeNodeManager nodeRef)
    {
        var pelvazoDisplayFolder = new PelvazoDisplayFolder(nodeRef.DisplayFolderUniqueIdentifier);
        switch (pelvazoDisplayFolder.DisplayFolderType)
        {
            case DisplayFolderType.Measures:
                return FetchMeasuresDisplayFolderChildren(nodeRef, pelvazoDisplayFolder);
            case DisplayFolderType.Hierarchies:
                // For hierarchy folders the folder's parent unique name serves as the dimension
                // whose hierarchies are listed under the folder path.
                return FetchHierarchyNodes(nodeRef, pelvazoDisplayFolder.ParentUniqueName, pelvazoDisplayFolder.Path);
            case DisplayFolderType.SetsAndCalculatedMeasures:
                return FetchSetAndCalcMemberDisplayFolderChildren(nodeRef, pelvazoDisplayFolder);
        }

        return Enumerable.Empty<TreeViewNode>();
    }

    private IEnumerable<TreeViewNode> FetchMeasuresDisplayFolderChildren(DimensionTreeNodeManager nodeRef, IPelvazoDisplayFolder pelvazoDisplayFolder)
    {
        // Measure folders and named-set folders can share a caption; the comparer keeps only the
        // first node for each caption.
        return FetchMeasureDisplayFolderNodes(nodeRef, pelvazoDisplayFolder).Concat(FetchNamedSetNodes(nodeRef, "[Measures]", pelvazoDisplayFolder.Path)).Distinct(new TreeViewNodeComparer());
    }

    protected IEnumerable<TreeViewNode> FetchSetAndCalcMemberDisplayFolderChildren(DimensionTreeNodeManager nodeRef, IPelvazoDisplayFolder pelvazoDisplayFolder)
    {
        return FetchNamedSetNodes(nodeRef, pelvazoDisplayFolder.ParentUniqueName, pelvazoDisplayFolder.Path);
    }

    /// <summary>
    /// Attribute hierarchy nodes expand the same way as user hierarchies unless a subclass
    /// overrides this.
    /// </summary>
    protected virtual IEnumerable<TreeViewNode> FetchDimensionAttributeChildren(DimensionTreeNodeManager nodeRef)
    {
        return FetchHierarchyChildren(nodeRef);
    }

    private IEnumerable<TreeViewNode> FetchMemberPropertiesFolderChildren(DimensionTreeNodeManager nodeRef)
    {
        // The MemberPropertiesFolder value is used as a level unique name, matching the id that
        // BuildMemberPropertiesFolderForLevel writes from a level unique name.
        return FetchMemberPropertyNodes(nodeRef, nodeRef.MemberPropertiesFolder);
    }

    /// <summary>
    /// Levels come first in cube order, followed by the hierarchy's named sets that sit at the top
    /// folder level.
    /// </summary>
    protected virtual IEnumerable<TreeViewNode> FetchHierarchyChildren(DimensionTreeNodeManager nodeRef)
    {
        return FetchLevelNodes(nodeRef, nodeRef.HierarchyUniqueName).Concat(FetchNamedSetNodes(nodeRef, nodeRef.HierarchyUniqueName, string.Empty));
    }

    /// <summary>
    /// Lists the members of one level, preceded by a member-properties folder when the level is not
    /// an All level and has at least one member property.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchLevelChildren(DimensionTreeNodeManager nodeRef, SearchContext? searchContext)
    {
        var level = nodeRef.CubeDefinition.GetLevel(nodeRef.LevelUniqueName);
        // A null search context means no filter; otherwise its expression is sent as a Contains
        // filter, which is why FetchNodeChildren skips the regex for this branch.
        var search = searchContext == null ? null : new Search(searchContext.SearchExpression, FilterType.Contains);
        // Requests one more member than the limit, for example 101 rows when the limit is 100; all
        // returned members become nodes here.
        var members = GetDataManager(nodeRef).GetMembersForLevel(nodeRef.LevelUniqueName, level.LevelNumber, childLimit.Value + 1, search);
        var treeViewNodes = new List<TreeViewNode>();

        var hierarchy = nodeRef.CubeDefinition.GetHierarchy(level.HierarchyUniqueName);
        // A level 0 in a hierarchy with an All level gets no member-properties folder even if the
        // cube defines properties for it.
        if (!IsAllLevel(level, hierarchy))
        {
            var memberProperties = nodeRef.CubeDefinition.GetLevelMemberProperties(level.UniqueName);
            if (memberProperties.Any())
            {
                treeViewNodes.Add(BuildMemberPropertiesFolderForLevel(nodeRef, nodeRef.LevelUniqueName));
            }
        }

        // The folder node, when present, always precedes the member nodes.
        treeViewNodes.AddRange(members.Select(member => BuildTreeViewNode(nodeRef, member)).ToList());

        return treeViewNodes;
    }

    /// <summary>
    /// Only level number 0 of a hierarchy that has an All level counts; when there is no All level,
    /// level 0 is a real level and returns false.
    /// </summary>
    private static bool IsAllLevel(IPelvazoLevel level, IPelvazoHierarchy hierarchy)
    {
        return hierarchy.HasAllLevel && level.LevelNumber == 0;
    }

    /// <summary>
    /// Lists the children of one member, with the same row limit and Contains search as
    /// FetchLevelChildren.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchMemberChildren(DimensionTreeNodeManager nodeRef, SearchContext? searchContext)
    {
        var search = searchContext == null ? null : new Search(searchContext.SearchExpression, FilterType.Contains);
        var members = GetDataManager(nodeRef).GetMembersForParent(nodeRef.MemberUniqueName, childLimit.Value + 1, search);
        var dimension = GetDataManager(nodeRef).GetMember(nodeRef.MemberUniqueName).Hierarchy; //need to do another query due to all level members
        // For time hierarchies the nodes are built into a list at once; otherwise they are built
        // lazily as the caller enumerates, which matters for the exception handling in
        // SafeFetchNodeChildren.
        if (nodeRef.CubeDefinition.IsTimeHierarchy(dimension))
        {
            var treeViewNodes = new List<TreeViewNode>();
            treeViewNodes.AddRange(members.Select(member => BuildTreeViewNode(nodeRef, member)));
            return treeViewNodes;
        }

        return members.Select(member => BuildTreeViewNode(nodeRef, member));
    }

    /// <summary>
    /// Yields at most one node: none when there is no connection or when building fails, otherwise
    /// the cube node.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchCubeNode(bool forceRefresh, DimensionTreeNodeManager nodeRef)
    {
        if (nodeRef.CubeConnection != null)
        {
            TreeViewNode result;
            try
            {
                // A forced refresh reconnects through an AMO data manager before the cube
                // definition is read.
                if (forceRefresh)
                {
                    var amoDataManager = AmoDataManagerFactory.CreateAmoDataManager(nodeRef.CubeConnection);
                    amoDataManager.RefreshConnection();
                }
                // The cube id becomes the numeric view id in the new node's id, and AutoExpand
                // asks the tree to open the cube node at once.
                result = BuildTreeViewNode(nodeRef.CubeId, nodeRef.CubeDefinition);
                result.ExtendedProperties.AutoExpand = true;
            }
            catch (Exception ex)
            {
                //Connection already failed
                if (ex is Pelvazo.Query.OlapException || ex is Microsoft.AnalysisServices.AdomdClient.AdomdErrorResponseException)
                {
                    DimensionTreeConnectionManager.Instance.RemoveConnection(nodeRef.CubeId);
                    Log.Warning(ex, "An error occurred in {TypeName}", GetType().Name);
                }

                yield break;
            }

            // The yield sits outside the try because C# does not allow yield return inside a try
            // block that has a catch clause.
            yield return result;
        }
    }

    /// <summary>
    /// Puts the measures dimension first and sorts the rest by caption; Union keeps that order and
    /// drops duplicates.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchDimensionNodes(DimensionTreeNodeManager nodeRef)
    {
        var allDimensions = nodeRef.CubeDefinition.Dimensions.ToList();
        var measureDimension = allDimensions.Where(d => d.UniqueName == "[Measures]");
        var remainingDimensions = allDimensions.Where(d => d.UniqueName != "[Measures]").OrderBy(d => d.Caption);
        var dimensions = measureDimension.Union(remainingDimensions);
        // Measure-group relationships are read once and shared by every dimension node built
        // below.
        var measureGroupRelationships = nodeRef.CubeDefinition.GetMeasureGroupRelationships();

        return dimensions.Select(dimension => BuildTreeViewNode(nodeRef, dimension, measureGroupRelationships));
    }

    /// <summary>
    /// With an empty display folder, lists the dimension's top level: loose attribute hierarchies,
    /// then hierarchies and top-level folders. Otherwise, lists only what lies in or below the
    /// given folder.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchHierarchyNodes(DimensionTreeNodeManager nodeRef, string dimensionUniqueName, string displayFolder)
    {
        var cubeDef = nodeRef.CubeDefinition;
        var hierarchies = cubeDef.GetHierarchies(dimensionUniqueName).Select(cubeDef.GetHierarchy).ToArray();
        // Hierarchies that originate from named sets are never listed here.
        hierarchies = hierarchies.Where(h => h.HierarchyOrigin != PelvazoHierarchyOrigin.NamedSet).ToArray();

        var defaultFolder = TreeViewText.Label_HierarchiesAndAttributes;
        // The root marker "\" and empty values are not treated as folders; the result feeds only
        // the default-folder check below.
        var displayFolders = hierarchies.Where(h => h.DisplayFolder != @"\" && h.DisplayFolder.IsNotEmpty()).Select(h => h.DisplayFolder);
        displayFolders = displayFolders.Distinct();

        if (displayFolder.IsEmpty())
        {
            // Attribute hierarchies with no display folder are shown directly under the dimension,
            // once per unique name.
            var attributeHierarchyNames = hierarchies.Where(h => h.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy && h.DisplayFolder.IsNullOrEmpty()).Select(h => h.UniqueName);
            var attributeHierarchies = attributeHierarchyNames.Select(cubeDef.GetHierarchy);
            attributeHierarchies = attributeHierarchies.DistinctBy(h => h.UniqueName);
            var attributeNodes = attributeHierarchies.Select(h => BuildTreeViewNode(nodeRef, h));

            // With an empty parent path this yields hierarchies whose folder path is empty plus
            // one folder node per distinct top-level folder.
            var hierarchyNodes = BuildNodesOrDisplayFolders(nodeRef, dimensionUniqueName, displayFolder, hierarchies, BuildTreeViewNode);

            //Hack, children of dimensions should really be generated in one go in the strategy - and display folders can have subfolders
            if (displayFolders.Contains(defaultFolder))
            {
                // When hierarchies use a folder named like the default label, that folder node is
                // removed from the top level.
                hierarchyNodes = hierarchyNodes.Where(h => h.Text != defaultFolder).ToArray();
            }

            return attributeNodes.Concat(hierarchyNodes);
        }

        // Because && binds tighter than ||, the third condition admits time attribute hierarchies
        // only when the requested folder is the Attributes label, wherever they sit; the first two
        // admit hierarchies in the folder or any subfolder.
        hierarchies = hierarchies.Where(h =>
            h.DisplayFolder == displayFolder ||
            h.DisplayFolder.StartsWith(displayFolder + @"\") ||
            cubeDef.IsTimeHierarchy(h.UniqueName) && h.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy && displayFolder == TreeViewText.Label_Attributes
        ).ToArray();

        return BuildNodesOrDisplayFolders(nodeRef, dimensionUniqueName, displayFolder, hierarchies, BuildTreeViewNode);
    }

    /// <summary>
    /// Sorts each measure into one of three buckets: a measure with a group adds its group once; a
    /// measure without a group but with a folder adds the folder's first segment, e.g. "Sales\Net"
    /// adds "Sales"; any other measure is listed directly.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchMeasureNodes(DimensionTreeNodeManager nodeRef)
    {
        var measureResult = new MeasureResult();
        var measures = GetDataManager(nodeRef).GetMeasures();
        foreach (var measure in measures)
        {
            if (measure.MeasureGroup.IsNotEmpty())
            {
                if (!measureResult.MeasureGroups.Contains(measure.MeasureGroup))
                {
                    measureResult.MeasureGroups.Add(measure.MeasureGroup);
                }
            }
            else
            {
                if (measure.DisplayFolder.IsNotEmpty())
                {
                    var firstMember = measure.DisplayFolder.Split('\\')[0];
                    if (!measureResult.DisplayFolders.Contains(firstMember))
                    {
                        measureResult.DisplayFolders.Add(firstMember);
                    }
                }
                else
                {
                    measureResult.Measures.Add(measure);
                }
            }
        }

        return GetMeasureResultNodes(nodeRef, measureResult);
    }

    /// <summary>
    /// Keeps only measures of this node's group; each contributes either its folder's first segment
    /// or itself, and the group name is passed on so folder ids stay tied to the group.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchMeasureGroupChildren(DimensionTreeNodeManager nodeRef)
    {
        var measureResult = new MeasureResult();
        var measures = GetDataManager(nodeRef).GetMeasures();
        foreach (var measure in measures)
        {
            if (measure.MeasureGroup == nodeRef.MeasureGroupUniqueName)
            {
                if (measure.DisplayFolder.IsNotEmpty())
                {
                    var firstMember = measure.DisplayFolder.Split('\\')[0];
                    if (!measureResult.DisplayFolders.Contains(firstMember))
                    {
                        measureResult.DisplayFolders.Add(firstMember);
                    }
                }
                else
                {
                    measureResult.Measures.Add(measure);
                }
            }
        }

        return GetMeasureResultNodes(nodeRef, measureResult, nodeRef.MeasureGroupUniqueName);
    }

    /// <summary>
    /// Lists one level inside a measure folder, where matches are measures of the folder's group
    /// located at or below its path.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchMeasureDisplayFolderNodes(DimensionTreeNodeManager nodeRef, IPelvazoDisplayFolder pelvazoDisplayFolder)
    {
        var measureResult = new MeasureResult();
        var measures = GetDataManager(nodeRef).GetMeasures().Where(m => IsMatchingMeasure(pelvazoDisplayFolder, m));
        foreach (var measure in measures)
        {
            // Strips the folder path and leading backslashes: for folder "Sales", a measure in
            // "Sales\Net\Q1" leaves "Net\Q1" and adds subfolder "Sales\Net", while a measure in
            // "Sales" leaves "" and is listed directly.
            var newDisplayFolder = measure.DisplayFolder.Remove(0, pelvazoDisplayFolder.Path.Length).TrimStart('\\');
            var firstMember = newDisplayFolder.Split('\\')[0];
            if (firstMember.IsNotEmpty())
            {
                var newFolder = pelvazoDisplayFolder.Path + @"\" + firstMember;
                if (!measureResult.DisplayFolders.Contains(newFolder))
                {
                    measureResult.DisplayFolders.Add(newFolder);
                }
            }
            else
            {
                measureResult.Measures.Add(measure);
            }
        }

        return GetMeasureResultNodes(nodeRef, measureResult, pelvazoDisplayFolder.MeasureGroup);
    }

    private static bool IsMatchingMeasure(IPelvazoDisplayFolder pelvazoDisplayFolder, IPelvazoMeasure m)
    {
        // The trailing backslash in the prefix test stops folder "Sales" from matching a measure
        // in "SalesTax".
        return m.MeasureGroup == pelvazoDisplayFolder.MeasureGroup && (m.DisplayFolder == pelvazoDisplayFolder.Path || m.DisplayFolder.StartsWith(pelvazoDisplayFolder.Path + @"\", StringComparison.Ordinal));
    }

    /// <summary>
    /// Orders the output as folders by caption, then measure groups by caption, then measures by
    /// caption; folders are tagged with measureGroupName, which is empty at the top of the measures
    /// dimension.
    /// </summary>
    private IEnumerable<TreeViewNode> GetMeasureResultNodes(DimensionTreeNodeManager nodeRef, MeasureResult nodeResult, string measureGroupName = "")
    {
        var displayFolders = from fn in nodeResult.DisplayFolders
                             select new PelvazoDisplayFolder(DisplayFolderType.Measures, "[Measures]", fn, measureGroupName);
        var folderNodes = displayFolders.OrderBy(f => f.Caption).Select(d => BuildTreeViewNode(nodeRef, d));

        // Group names the cube definition cannot resolve give null and are dropped.
        var measureGroupNodes = nodeResult.MeasureGroups
            .Select(mg => nodeRef.CubeDefinition.GetMeasureGroup(mg))
            .Where(mg => mg != null)
            .OrderBy(mg => mg.Caption)
            .Select(mg => BuildTreeViewNode(nodeRef, mg));

        var measureNodes = nodeResult.Measures.OrderBy(m => m.Caption).Select(m => BuildTreeViewNode(nodeRef, m));
        return folderNodes.Concat(measureGroupNodes).Concat(measureNodes);
    }

    /// <summary>
    /// One node per level in the order the cube definition returns them; the hierarchy is read once
    /// for the level icons.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchLevelNodes(DimensionTreeNodeManager nodeRef, string hierarchyUniqueName)
    {
        var hierarchy = nodeRef.CubeDefinition.GetHierarchy(hierarchyUniqueName);

        return nodeRef.CubeDefinition.GetLevels(hierarchyUniqueName)
            .Select(l => BuildTreeViewNode(nodeRef, l, hierarchy));
    }

    /// <summary>
    /// Named sets are queried through the data manager and split into nodes and folders for the
    /// given folder path.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchNamedSetNodes(DimensionTreeNodeManager nodeRef, string hierarchyUniqueName, string displayFolderPath)
    {
        var namedSets = GetDataManager(nodeRef).GetNamedSets(hierarchyUniqueName);
        return BuildNodesOrDisplayFolders(nodeRef, hierarchyUniqueName, displayFolderPath, namedSets, BuildTreeViewNode);
    }

    /// <summary>
    /// Yields elements located directly in parentFolderPath as nodes in input order, collapses
    /// deeper elements to their immediate child folder, and yields those folders sorted by the
    /// default string comparer after all direct elements. Every folder is created with the
    /// SetsAndCalculatedMeasures type.
    /// </summary>
    protected IEnumerable<TreeViewNode> BuildNodesOrDisplayFolders<T>(DimensionTreeNodeManager nodeRef,
        string hierarchyUniqueName,
        string parentFolderPath,
        IEnumerable<T> elements,
        Func<DimensionTreeNodeManager, T, TreeViewNode> buildTreeViewNode)
        where T : IDisplayedInFolder
    {
        elements = FilterToParentFolderPath(elements, parentFolderPath);

        var displayFolders = new List<string>();
        foreach (var element in elements)
        {
            if (element.DisplayFolderPath == parentFolderPath)
            {
                yield return buildTreeViewNode(nodeRef, element);
            }
            else
            {
                // For parent "A", an element in "A\B\C" gives child folder "A\B"; several elements
                // under it add that folder only once.
                var childFolderPath = GetChildFolderPath(parentFolderPath, element.DisplayFolderPath);
                if (childFolderPath.IsNotEmpty() && !displayFolders.Contains(childFolderPath))
                {
                    displayFolders.Add(childFolderPath);
                }
            }
        }

        foreach (var displayFolder in displayFolders.OrderBy(s => s))
        {
            var pelvazoDisplayFolder = new PelvazoDisplayFolder(DisplayFolderType.SetsAndCalculatedMeasures, hierarchyUniqueName, displayFolder, "");
            yield return BuildTreeViewNode(nodeRef, pelvazoDisplayFolder);
        }
    }

    /// <summary>
    /// Returns the folder one level below the parent that contains fullFolderPath: null for an
    /// empty path or a path outside the parent; with an empty parent, "X\Y" gives "X".
    /// </summary>
    private static string? GetChildFolderPath(string parentFolderPath, string fullFolderPath)
    {
        if (fullFolderPath.IsNullOrEmpty())
        {
            return null;
        }

        if (parentFolderPath.IsNullOrEmpty())
        {
            return fullFolderPath.Split("\\").First();
        }

        if (!fullFolderPath.StartsWith(parentFolderPath + "\\", StringComparison.Ordinal))
        {
            return null;
        }

        // For parent "A" and path "A\B\C", removing "A\" leaves "B\C", whose first segment gives
        // "A\B".
        return parentFolderPath + "\\" + fullFolderPath.Replace(parentFolderPath + "\\", "").Split("\\").First();
    }

    /// <summary>
    /// An empty parent path keeps every element; otherwise only elements in the folder itself or
    /// below it remain, compared ordinally.
    /// </summary>
    private static IEnumerable<T> FilterToParentFolderPath<T>(IEnumerable<T> elements, string parentFolderPath)
        where T : IDisplayedInFolder
    {
        if (parentFolderPath.IsNotEmpty())
        {
            return elements.Where(e => e.DisplayFolderPath == parentFolderPath || e.DisplayFolderPath.StartsWith(parentFolderPath + "\\", StringComparison.Ordinal));
        }

        return elements;
    }

    /// <summary>
    /// One leaf node per member property defined for the level.
    /// </summary>
    private IEnumerable<TreeViewNode> FetchMemberPropertyNodes(DimensionTreeNodeManager nodeRef, string levelUniqueName)
    {
        return nodeRef.CubeDefinition.GetLevelMemberProperties(levelUniqueName).Select(property => BuildTreeViewNode(nodeRef, property));
    }

    /// <summary>
    /// The cube node's id uses the Cubes type, the view id, -1 for the second number and the cube
    /// name, or "Cube" when the name is null.
    /// </summary>
    internal TreeViewNode BuildTreeViewNode(int viewId, ICubeDefinition cubeDef)
    {
        return new DimensionTreeNode
        {
            NodeId = DimensionTreeNodeManager.BuildNodeId(NodeType.Cubes, viewId, -1, cubeDef.Name ?? "Cube"),
            Text = cubeDef.Caption,
            ToolTip = cubeDef.Description,
            ImageContentPath = ImagePath(DimensionTreeImage.Cube)
        };
    }

    /// <summary>
    /// The measures dimension gets the single index -1. Other dimensions get the positions, among
    /// the relationship keys, of every measure group whose related names include the dimension's
    /// Name: with keys A, B, C and the dimension related to A and C, the indexes are 0 and 2.
    /// </summary>
    private TreeViewNode BuildTreeViewNode(DimensionTreeNodeManager nodeRef, IPelvazoDimension dimension, IReadOnlyDictionary<string, IReadOnlyList<string>> measureGroupRelationships)
    {
        var measureGroupIndexes = new[] { -1 };
        if (dimension.UniqueName != "[Measures]")
        {
            var measureGroupNames = measureGroupRelationships.Keys.Where(k => measureGroupRelationships[k].Contains(dimension.Name)).ToArray();
            measureGroupIndexes = new int[measureGroupNames.Length];
            for (var i = 0; i < measureGroupIndexes.Length; i++)
            {
                measureGroupIndexes[i] = measureGroupRelationships.Keys.IndexOf(measureGroupNames[i]);
            }
        }

        return new DimensionTreeNode
        {
            NodeId = nodeRef.BuildNodeId(NodeType.Dimension, dimension.UniqueName, measureGroupIndexes),
            Text = dimension.Caption,
            ToolTip = dimension.Description,
            ImageContentPath = ImagePath(dimension.UniqueName == "[Measures]" ? DimensionTreeImage.MeasureDimension : DimensionTreeImage.Dimension)
        };
    }

    /// <summary>
    /// Attribute hierarchies become Attributes nodes with the attribute icon; every other origin
    /// becomes a DimensionHierarchy node.
    /// </summary>
    private TreeViewNode BuildTreeViewNode(DimensionTreeNodeManager nodeRef, IPelvazoHierarchy hierarchy)
    {
        NodeType nodeType;
        DimensionTreeImage dimensionTreeImage;
        if (hierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy)
        {
            nodeType = NodeType.Attributes;
            dimensionTreeImage = DimensionTreeImage.Attribute;
        }
        else
        {
            nodeType = NodeType.DimensionHierarchy;
            dimensionTreeImage = DimensionTreeImage.Hierarchy;
        }

        return new DimensionTreeNode
        {
            NodeId = nodeRef.BuildNodeId(nodeType, hierarchy.UniqueName),
            Text = hierarchy.Caption,
            ToolTip = hierarchy.Description,
            ImageContentPath = ImagePath(dimensionTreeImage)
        };
    }


    protected TreeViewNode BuildTreeViewNode(DimensionTreeNodeManager nodeRef, IPelvazoMember member)
    {
        NodeType nodeType;
        var treeViewImage = DimensionTreeImage.Member;
        var hasChildNodes = false;
        // Calculated members of the Pelvazo source can always be expanded and use the MemberAndMeasure
        // node type. Server formula members are leaves. Any node with no children is marked
        // populated, so it shows no expander.
        if (member.ObjectSource == ObjectSource.Pelvazo)
        {
            nodeType = NodeType.MemberAndMeasure;
            treeViewImage = DimensionTreeImage.PelvazoCalculatedMember;
            hasChildNodes = true;
        }
        else
        {
            if (member.Type == PelvazoMemberType.Formula)
            {
                treeViewImage = DimensionTreeImage.CalculatedMember;
            }
            else
            {
                hasChildNodes = true;
            }

            nodeType = NodeType.Member;
        }

        // A regular member with ChildCount 5 stays unpopulated and shows an expander, the same
        // member with ChildCount 0 is populated, and a server formula member is populated whatever
        // its count.
        return new DimensionTreeNode
        {
            NodeId = nodeRef.BuildNodeId(nodeType, member.UniqueName),
            Text = member.Caption,
            ToolTip = member.Description,
            ImageContentPath = ImagePath(treeViewImage),
            Populated = !hasChildNodes || member.ChildCount == 0
        };
    }

    private TreeViewNode BuildTreeViewNode(DimensionTreeNodeManager nodeRef, IPelvazoLevel level, IPelvazoHierarchy hierarchy)
    {
        DimensionTreeImage levelImage;
        // Without an All level the level number is shifted up by one, so the first real level gets
        // the Level1 icon; levels from 6 upward share the Level6 icon.
        switch (level.LevelNumber + (hierarchy.HasAllLevel ? 0 : 1))
        {
            case 0:
                levelImage = DimensionTreeImage.Level0;
                break;

            case 1:
                levelImage = DimensionTreeImage.Level1;
                break;

            case 2:
                levelImage = DimensionTreeImage.Level2;
                break;

            case 3:
                levelImage = DimensionTreeImage.Level3;
                break;

            case 4:
                levelImage = DimensionTreeImage.Level4;
                break;

            case 5:
                levelImage = DimensionTreeImage.Level5;
                break;

            default:
                levelImage = DimensionTreeImage.Level6;
                break;
        }

        // A level captioned "(All)" is shown with the localized members label instead.
        var levelName = level.Caption == "(All)" ? TreeViewText.Label_Members : level.Caption;

        // The level number and unique name are both encoded in the id.
        return new DimensionTreeNode
        {
            NodeId = nodeRef.BuildNodeId(NodeType.HierarchyLevel, level.LevelNumber, level.UniqueName),
            Text = levelName,
            ToolTip = level.Description,
            ImageContentPath = ImagePath(levelImage)
        };
    }

    /// <summary>
    /// The folder's id carries the level unique name, which FetchMemberPropertiesFolderChildren
    /// reads back to list the properties.
    /// </summary>
    private TreeViewNode BuildMemberPropertiesFolderForLevel(DimensionTreeNodeManager nodeRef, string levelUniqueName)
    {
        return new DimensionTreeNode
        {
            Text = TreeViewText.Label_MemberProperties,
            ToolTip = TreeViewText.Label_MemberPropertiesDescription,
            NodeId = nodeRef.BuildNodeId(NodeType.MemberPropertiesFolder, levelUniqueName),
            ImageContentPath = ImagePath(DimensionTreeImage.Folder)
        };
    }

    private TreeViewNode BuildTreeViewNode(DimensionTreeNodeManager nodeRef, IPelvazoMemberProperty memberProperty)
    {
        // The id joins the level unique name and the URL-encoded property name with a colon, so
        // spaces and punctuation in the property name are encoded within the id.
        var memberPropId = memberProperty.LevelUniqueName + ":" + System.Web.HttpUtility.UrlEncode(memberProperty.PropertyName);
        return new DimensionTreeNode
        {
            Text = memberProperty.Caption,
            ToolTip = memberProperty.Description,
            NodeId = nodeRef.BuildNodeId(NodeType.MemberProperty, memberPropId),
            ImageContentPath = ImagePath(DimensionTreeImage.MemberProperty),
            Populated = true
        };
    }

    /// <summary>
    /// Named sets from the server are leaves marked populated; sets from any other source get the
    /// NamedSetChildren type and stay expandable.
    /// </summary>
    protected TreeViewNode BuildTreeViewNode(DimensionTreeNodeManager nodeRef, IPelvazoNamedSet namedSet)
    {
        NodeType nodeType;
        DimensionTreeImage dimensionTreeImage;
        if (namedSet.ObjectSource == ObjectSource.AnalysisServices)
        {
            nodeType = NodeType.NamedSet;
            dimensionTreeImage = DimensionTreeImage.NamedSet;
        }
        else
        {
            nodeType = NodeType.NamedSetChildren;
            dimensionTreeImage = DimensionTreeImage.PelvazoNamedSet;
        }

        return new DimensionTreeNode
        {
            NodeId = nodeRef.BuildNodeId(nodeType, namedSet.UniqueName),
            Text = namedSet.Caption,
            ToolTip = namedSet.Description,
            ImageContentPath = ImagePath(dimensionTreeImage),
            Populated = namedSet.ObjectSource == ObjectSource.AnalysisServices
        };
    }

    /// <summary>
    /// Measure group nodes are expanded by FetchMeasureGroupChildren using the unique name in this
    /// id.
    /// </summary>
    private TreeViewNode BuildTreeViewNode(DimensionTreeNodeManager nodeRef, IPelvazoMeasureGroup measureGroup)
    {
        return new DimensionTreeNode
        {
            Text = measureGroup.Caption,
            ToolTip = measureGroup.Description,
            NodeId = nodeRef.BuildNodeId(NodeType.MeasureGroup, measureGroup.UniqueName),
            ImageContentPath = ImagePath(DimensionTreeImage.MeasureGroup)
        };
    }

    /// <summary>
    /// Measures are always leaves; the source chooses between MemberAndMeasure and Measures, and
    /// server measures pick an icon by whether they are calculated.
    /// </summary>
    private TreeViewNode BuildTreeViewNode(DimensionTreeNodeManager nodeRef, IPelvazoMeasure measure)
    {
        NodeType nodeType;
        DimensionTreeImage measureImage;
        if (measure.ObjectSource == ObjectSource.Pelvazo)
        {
            nodeType = NodeType.MemberAndMeasure;
            measureImage = DimensionTreeImage.PelvazoCalculatedMeasure;
        }
        else
        {
            nodeType = NodeType.Measures;
            measureImage = measure.IsCalculated ? DimensionTreeImage.CalculatedMeasure : DimensionTreeImage.Measure;
        }

        return new DimensionTreeNode
        {
            NodeId = nodeRef.BuildNodeId(nodeType, measure.UniqueName),
            Text = measure.Caption,
            ToolTip = measure.Description,
            ImageContentPath = ImagePath(measureImage),
            Populated = true
        };
    }

    /// <summary>
    /// The first matching test wins, so a named-set folder under the measures dimension gets the
    /// measure-folder icon; the id carries the folder identifier that FetchDisplayFolderChildren
    /// decodes.
    /// </summary>
    private TreeViewNode BuildTreeViewNode(DimensionTreeNodeManager nodeRef, IPelvazoDisplayFolder displayFolder)
    {
        DimensionTreeImage folderImage;
        if (displayFolder.DisplayFolderType == DisplayFolderType.Measures || displayFolder.ParentUniqueName == "[Measures]")
        {
            folderImage = DimensionTreeImage.MeasureFolder;
        }
        else if (displayFolder.DisplayFolderType == DisplayFolderType.Hierarchies)
        {
            folderImage = DimensionTreeImage.HierarchyFolder;
        }
        else if (displayFolder.DisplayFolderType == DisplayFolderType.SetsAndCalculatedMeasures)
        {
            folderImage = DimensionTreeImage.NamedSetFolder;
        }
        else
        {
            folderImage = DimensionTreeImage.None;
        }

        return new DimensionTreeNode
        {
            Text = displayFolder.Caption,
            NodeId = nodeRef.BuildNodeId(NodeType.DimensionDisplayFolder, displayFolder.UniqueIdentifier),
            ImageContentPath = ImagePath(folderImage)
        };
    }

    /// <summary>
    /// Every node icon goes through the injected provider.
    /// </summary>
    protected ContentPath ImagePath(DimensionTreeImage dimensionTreeImage)
    {
        return imagePathProvider.ImagePath(dimensionTreeImage);
    }

    /// <summary>
    /// Creates a new data manager per call. FetchNodeChildren lets a node without a connection
    /// through only when it is the root, and the root branch does not call this method.
    /// </summary>
    protected IDimensionTreeDataManager GetDataManager(DimensionTreeNodeManager nodeRef)
    {
        return new DimensionTreeDataManager(nodeRef.CubeConnection!);
    }

    /// <summary>
    /// Treats two display-folder nodes as equal when their captions match, whatever their folder
    /// type; every other pair is equal only when the id strings match. GetHashCode follows the same
    /// split, so equal nodes hash alike.
    /// </summary>
    protected class TreeViewNodeComparer : IEqualityComparer<TreeViewNode>
    {
        public bool Equals(TreeViewNode? left, TreeViewNode? right)
        {
            // Null nodes or ids are not expected; a null node makes these lines throw instead of
            // comparing.
            var leftNode = CreateNodeManager(left!.NodeId!);
            var rightNode = CreateNodeManager(right!.NodeId!);
            if (leftNode.NodeType == NodeType.DimensionDisplayFolder && rightNode.NodeType == NodeType.DimensionDisplayFolder)
            {
                //We are just comparing captions here and ignoring display folder type
                return new PelvazoDisplayFolder(leftNode.DisplayFolderUniqueIdentifier).Caption == new PelvazoDisplayFolder(rightNode.DisplayFolderUniqueIdentifier).Caption;
            }

            return left.NodeId == right.NodeId;
        }

        public int GetHashCode(TreeViewNode node)
        {
            var nodeRef = CreateNodeManager(node.NodeId!);
            if (nodeRef.NodeType == NodeType.DimensionDisplayFolder)
            {
                //We are just using captions here to allow distinct to ignore display folder type
                return new PelvazoDisplayFolder(nodeRef.DisplayFolderUniqueIdentifier).Caption.GetHashCode();
            }

            return node.NodeId!.GetHashCode();
        }
    }

    /// <summary>
    /// Collects the three kinds of measure-tree children during one pass; callers use Contains
    /// before adding to keep the group and folder lists free of duplicates.
    /// </summary>
    private class MeasureResult
    {
        public List<string> MeasureGroups { get; } = new List<string>();
        public List<string> DisplayFolders { get; } = new List<string>();
        public List<IPelvazoMeasure> Measures { get; } = new List<IPelvazoMeasure>();
    }
}
