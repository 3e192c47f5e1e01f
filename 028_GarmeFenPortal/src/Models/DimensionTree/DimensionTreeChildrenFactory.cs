/*
 * Builds the child nodes shown when a node of a dimension browser tree is expanded, and can filter
 * them by search text. Children dispatches the parent's specifier to a visitor. The visitor asks a
 * data manager for dimensions, measures, hierarchies, levels, members, calculated members, named
 * sets, member properties or time functions, and turns each resulting specifier into a node
 * through the node factory. Backslash-separated display folder paths become nested folder nodes,
 * and items that share a path share those nodes. Member lists fetch one item past the child limit,
 * so an overflow can end in a search node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;
using System.Collections;
using Pelvazo.Olap.Adomd;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.TreeViews;
using Pelvazo.Query.QueryParts;
using Pelvazo.CubeModel;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Models.DimensionTree
{
	/// <summary>
	/// Each Children call builds a new visitor from these fields plus that call's search text, so
	/// no search state carries over between calls.
	/// </summary>
	public class DimensionTreeChildrenFactory : IDimensionTreeChildrenFactory
	{
		private DimensionTreeNodeSpecifierFactory _idFactory;
		private IDimensionTreeNodeFactory _nodeFactory;
		private TreeViewChildLimit _treeViewChildLimit;
		private IPelvazoResourcesDimensionTreeDataManager _pelvazoResourcesDimensionTreeDataManager;

		public DimensionTreeChildrenFactory(DimensionTreeNodeSpecifierFactory idFactory, IDimensionTreeNodeFactory nodeFactory, TreeViewChildLimit treeViewChildLimit, IPelvazoResourcesDimensionTreeDataManager pelvazoResourcesDimensionTreeDataManager)
		{
			_idFactory = idFactory;
			_nodeFactory = nodeFactory;
			_treeViewChildLimit = treeViewChildLimit;
			_pelvazoResourcesDimensionTreeDataManager = pelvazoResourcesDimensionTreeDataManager;
		}

		public IEnumerable<DimensionTreeNode> Children(IDimensionTreeNodeSpecifier parentId, string searchText)
		{
			// The visitor also gets the search text, and member queries use it as a contains
			// filter on the server side. The caption search below then runs again over the nodes
			// that come back.
			IEnumerable<DimensionTreeNode> children = parentId.Accept(new ChildrenFactoryVisitor(_idFactory, _nodeFactory, _treeViewChildLimit, searchText, _pelvazoResourcesDimensionTreeDataManager));
			if (!searchText.IsNullOrEmpty())
			{
				// Captions are compared case-insensitively under the current culture, so "net"
				// matches "Net Sales".
				var searchTree = children.AsTree().Search(n => n.Caption.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));

				// Each root of the search result is converted recursively, so the returned shape
				// follows the search tree and not the original child lists.
				return searchTree.RootNodes.Select(ConvertSearchToDimensionTreeNode);
			}

			return children;
		}

		private static DimensionTreeNode ConvertSearchToDimensionTreeNode(ISearchNode<DimensionTreeNode> searchNode)
		{
			DimensionTreeNode dimensionTreeNode = searchNode.Value;
			// A node is expanded when a match lies below it, or when it matches itself and still
			// has children in the search tree. Example: folder "Totals" holding a matching measure
			// is expanded; a matching leaf measure is not.
			dimensionTreeNode.IsExpanded = searchNode.DescendantMatchesPredicate || searchNode.MatchesPredicate && searchNode.Children.Any();
			// The node taken from the search result is changed in place: its Children list is
			// replaced by the converted search children.
			dimensionTreeNode.Children = searchNode.Children.Select(ConvertSearchToDimensionTreeNode).ToList();
			return dimensionTreeNode;
		}

		/// <summary>
		/// Handles one method per specifier kind. Leaf kinds (measure, named set, member property,
		/// time function, search) return an empty sequence.
		/// </summary>
		private class ChildrenFactoryVisitor : IDimensionTreeNodeVisitor<IEnumerable<DimensionTreeNode>>
		{
			/// <summary>
			/// The dimension with this unique name is treated specially: it is listed first, and
			/// its children come from measures and not from hierarchies.
			/// </summary>
			private const string MeasuresUniqueName = "[Measures]";

			private DimensionTreeNodeSpecifierFactory _idFactory;
			private IDimensionTreeNodeFactory _nodeFactory;
			private TreeViewChildLimit _treeViewChildLimit;
			private string _searchText;
			private IPelvazoResourcesDimensionTreeDataManager _dimensionTreeDataManager;

			public ChildrenFactoryVisitor(DimensionTreeNodeSpecifierFactory idFactory, IDimensionTreeNodeFactory nodeFactory, TreeViewChildLimit treeViewChildLimit, string searchText, IPelvazoResourcesDimensionTreeDataManager dimensionTreeDataManager)
			{
				_idFactory = idFactory;
				_nodeFactory = nodeFactory;
				_treeViewChildLimit = treeViewChildLimit;
				_searchText = searchText;
				_dimensionTreeDataManager = dimensionTreeDataManager;
			}

			public IEnumerable<DimensionTreeNode> Cube(CubeNodeSpecifier node)
			{
				// ToList means GetDimensions is called once, and both queries below read the same
				// list.
				var dimensions = _dimensionTreeDataManager.GetDimensions().ToList();
				var measuresDimension = dimensions.Where(d => d.UniqueName == MeasuresUniqueName);

				// The measures dimension, if present, goes in front of the other dimensions, which
				// are sorted by caption. Example: [Product], [Measures], [Customer] become
				// [Measures], [Customer], [Product].
				return dimensions.Where(d => d.UniqueName != MeasuresUniqueName)
								 .OrderBy(d => d.Caption)
								 .Prepend(measuresDimension.ToArray())
								 .Select(_idFactory.Dimension)
								 .Select(_nodeFactory.CreateNode);
			}

			public IEnumerable<DimensionTreeNode> Dimension(DimensionNodeSpecifier node)
			{
				if (node.UniqueName == MeasuresUniqueName)
				{
					return MeasuresDimensionChildren();
				}

				return Hierarchies(node);
			}

			/// <summary>
			/// Rebuilds the whole measures subtree on each call: measure group nodes, then display
			/// folders, then measures, in the order the data manager returns them. MeasureGroup
			/// also calls it and then takes out one group.
			/// </summary>
			private IEnumerable<DimensionTreeNode> MeasuresDimensionChildren()
			{
				var measures = _dimensionTreeDataManager.GetMeasures();

				List<DimensionTreeNode> retVal = new List<DimensionTreeNode>();
				foreach (var measure in measures)
				{
					// nodes is the list the measure will be added to. It starts at the root and
					// moves down into the group and folder nodes.
					List<DimensionTreeNode> nodes = retVal;
					// A measure with no measure group gets a null id here and skips the group
					// level.
					var measureGroupId = measure.MeasureGroup.IsNullOrEmpty() ? null : _idFactory.MeasureGroup(measure.MeasureGroup);
					if (measureGroupId != null)
					{
						// The group node is looked up by specifier equality, so every measure of
						// the same group shares one node.
						nodes = GetOrAdd(nodes, measureGroupId, () => Node(_idFactory.MeasureGroup(measure.MeasureGroup))).Children;
					}
					if (measure.DisplayFolder.IsNotEmpty())
					{
						// Folders hang under the measure group when there is one, and otherwise
						// under the measures dimension. So the same folder name in two groups
						// makes two separate folder nodes, for example Sales > Totals and Costs >
						// Totals.
						var parentId = measureGroupId ?? new DimensionNodeSpecifier(MeasuresUniqueName);
						nodes = GetOrAddDisplayFolder(nodes, parentId, measure.DisplayFolder, DisplayFolderType.Measures).Children;
					}

					nodes.Add(Node(_idFactory.Measure(measure)));
				}

				// Named sets of the measures dimension go at the root level, after all measures,
				// and not inside measure groups. They still follow their own display folders.
				var measuresCalculatedMembers = _dimensionTreeDataManager.GetNamedSets(MeasuresUniqueName);

				var measuresDimensionId = new DimensionNodeSpecifier(MeasuresUniqueName);
				foreach (var calcMember in measuresCalculatedMembers)
				{
					AddCalcMemberOrNamedSet(retVal, measuresDimensionId, calcMember, _idFactory.NamedSet, DisplayFolderType.Measures);
				}

				return retVal;
			}

			private IEnumerable<DimensionTreeNode> Hierarchies(DimensionNodeSpecifier dimensionId)
			{
				var hierarchies = _dimensionTreeDataManager.GetHierarchies(dimensionId.UniqueName);

				var result = new List<DimensionTreeNode>();

				foreach (var hierarchy in hierarchies)
				{
					List<DimensionTreeNode> nodes = result;
					// A leading backslash is removed, so "\Dates" does not split into an empty
					// first folder segment.
					var displayFolder = hierarchy.DisplayFolder.TrimStart('\\');
					// A time attribute hierarchy with no folder is put under the Attributes label
					// folder, which keeps it apart from the other hierarchies.
					if (displayFolder.IsNullOrEmpty() && IsTimeHierarchyAttribute(hierarchy))
					{
						displayFolder = TreeViewText.Label_Attributes;
					}
					if (displayFolder.IsNotEmpty())
					{
						nodes = GetOrAddDisplayFolder(nodes, dimensionId, displayFolder, DisplayFolderType.Hierarchies).Children;
					}
					nodes.Add(Node(_idFactory.Hierarchy(hierarchy)));
				}

				// When there is exactly one top node, it is pre-populated and expanded. A lone
				// hierarchy has its levels and sets loaded at once. A lone folder already holds
				// its hierarchies.
				if (result.IsSingular())
				{
					if (result[0].Id is HierarchyNodeSpecifier hierarchyId)
					{
						result[0].Children = Hierarchy(hierarchyId).ToList();
					}
					result[0].IsPopulated = true;
					result[0].IsExpanded = true;
				}

				return result;
			}

			private bool IsTimeHierarchyAttribute(IPelvazoHierarchy hierarchy)
			{
				return hierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy 
					&& _dimensionTreeDataManager.IsTimeHierarchy(hierarchy.UniqueName);
			}

			public IEnumerable<DimensionTreeNode> Hierarchy(HierarchyNodeSpecifier node)
			{
				return HierarchyLike(node);
			}

			/// <summary>
			/// Levels come first, then calculated members and named sets, then the time functions
			/// folder. DimensionAttribute also routes here, passing its specifier as a
			/// HierarchyNodeSpecifier.
			/// </summary>
			private IEnumerable<DimensionTreeNode> HierarchyLike(HierarchyNodeSpecifier node)
			{
				return Levels(node.UniqueName).Concat(CalcMembersAndNamedSets(node))
											  .Concat(TimeFunctionsRootFolder(node));
			}

			private IEnumerable<DimensionTreeNode> Levels(string hierarchyUniqueName)
			{
				return _dimensionTreeDataManager.GetLevels(hierarchyUniqueName).Select(_idFactory.Level).Select(Node);
			}

			private IEnumerable<DimensionTreeNode> TimeFunctionsRootFolder(HierarchyNodeSpecifier node)
			{
				// Yields at most one folder, and only for hierarchies that are not attribute
				// hierarchies and that the data manager reports as time hierarchies. Guid.Empty
				// marks the root folder, and TimeFunctionsFolder checks for it.
				if (node.NodeType != NodeType.AttributeHierarchy
				    && _dimensionTreeDataManager.IsTimeHierarchy(node.UniqueName))
				{
					yield return Node(_idFactory.TimeFunctionsFolder(node.UniqueName, Guid.Empty));
				}
			}

			/// <summary>
			/// An All level shows only its members. Any other level shows its member properties
			/// folder (when it has properties) before its members.
			/// </summary>
			public IEnumerable<DimensionTreeNode> Level(LevelNodeSpecifier node)
			{
				var level = _dimensionTreeDataManager.GetLevel(node.UniqueName);
				if (IsAllLevel(level))
				{
					return Members(level);
				}

				return MemberProperties(level).Concat(Members(level));
			}

			private IEnumerable<DimensionTreeNode> Members(IPelvazoLevel level)
			{
				// Asks for one more member than the limit. The extra member only signals that more
				// exist. Example: with a limit of 100, it requests 101.
				var members = _dimensionTreeDataManager.GetMembersForLevel(level.UniqueName, level.LevelNumber, (int)_treeViewChildLimit + 1, new Search(_searchText, FilterType.Contains))
													   .Select(_idFactory.Member);
				var results = AppendSearchNodeIfTooManyResults(members);
				return results.Select(Node);
			}

			private bool IsAllLevel(IPelvazoLevel level)
			{
				// A level counts as the All level only when its hierarchy has one and the level
				// number is 0.
				return _dimensionTreeDataManager.GetHierarchy(level.HierarchyUniqueName).HasAllLevel && level.LevelNumber == 0;
			}

			public IEnumerable<DimensionTreeNode> Member(MemberNodeSpecifier node)
			{
				// Child members use the same limit+1 request and search filter as level members.
				var members = _dimensionTreeDataManager.GetMembersForParent(node.UniqueName, (int)_treeViewChildLimit + 1, new Search(_searchText, FilterType.Contains))
													   .Select(_idFactory.Member);

				var results = AppendSearchNodeIfTooManyResults(members);
				return results.Select(Node);
			}

			private IEnumerable<IDimensionTreeNodeSpecifier> AppendSearchNodeIfTooManyResults(IEnumerable<IDimensionTreeNodeSpecifier> results)
			{
				// Materializing means the upstream query runs once for both the count and the
				// Take.
				var materializedResults = results.ToList();
				// Example: with a limit of 100, 100 results come back unchanged. With 101 results,
				// the first 100 come back followed by a search node.
				if (materializedResults.Count <= _treeViewChildLimit)
				{
					return materializedResults;
				}

				return materializedResults.Take(_treeViewChildLimit).Append(new SearchNodeSpecifier());
			}

			public IEnumerable<DimensionTreeNode> Measure(MeasureNodeSpecifier node)
			{
				return Enumerable.Empty<DimensionTreeNode>();
			}

			public IEnumerable<DimensionTreeNode> PelvazoCalculatedMember(PelvazoCalculatedMemberNodeSpecifier node)
			{
				// Calculated members are listed before named sets. Both are picked out by type
				// from one list of resources, which is already filtered by the search text.
				var resources = _dimensionTreeDataManager.GetPelvazoCalculatedMemberChildren(node.ResourceId, _searchText).ToList();
				var childPelvazoCalculatedMembers = resources.OfType<Pelvazo.Query.QueryParts.PelvazoCalculatedMember>()
														 .Select(cm => new PelvazoCalculatedMemberMember(cm))
														 .Select(_idFactory.Member)
														 .Select(Node);
				var childPelvazoNamedSets = resources.OfType<Pelvazo.Query.QueryParts.PelvazoNamedSet>()
												 .Select(ns => new Pelvazo.CubeModel.PelvazoNamedSet(ns.Id.ToString(), ns.ParentHierarchy.Value?.UniqueName, ns.Name.Value, ns.Name.Value, ns.Description.Value, string.Empty, ObjectSource.Pelvazo))
												 .Select(_idFactory.NamedSet)
												 .Select(Node);

				return childPelvazoCalculatedMembers.Concat(childPelvazoNamedSets);
			}

			public IEnumerable<DimensionTreeNode> PelvazoNamedSet(PelvazoNamedSetNodeSpecifier node)
			{
				// Passes limit+1 to the data manager and maps every returned member to a node.
				return _dimensionTreeDataManager.GetPelvazoNamedSetChildren(node.ResourceId, _treeViewChildLimit + 1)
													 .Select(_idFactory.Member)
													 .Select(Node);
			}

			/// <summary>
			/// Calculated members are added before named sets. Both can sit in display folders
			/// keyed by this hierarchy.
			/// </summary>
			private IEnumerable<DimensionTreeNode> CalcMembersAndNamedSets(HierarchyNodeSpecifier parentId)
			{
				var result = new List<DimensionTreeNode>();
				var calcMembers = _dimensionTreeDataManager.GetCalculatedMembers(parentId.UniqueName);
				foreach (var calcMember in calcMembers)
				{
					AddCalcMemberOrNamedSet(result, parentId, calcMember, _idFactory.Member, DisplayFolderType.SetsAndCalculatedMeasures);
				}

				var namedSets = _dimensionTreeDataManager.GetNamedSets(parentId.UniqueName);
				foreach (var namedSet in namedSets)
				{
					AddCalcMemberOrNamedSet(result, parentId, namedSet, _idFactory.NamedSet, DisplayFolderType.SetsAndCalculatedMeasures);
				}

				return result;
			}

			/// <summary>
			/// Puts the item's node inside its display folder chain when it has a folder path, and
			/// otherwise directly in nodes.
			/// </summary>
			private void AddCalcMemberOrNamedSet<T>(List<DimensionTreeNode> nodes, IDimensionTreeNodeSpecifier parentId, T item, Func<T, IDimensionTreeNodeSpecifier> createId, DisplayFolderType folderType) where T : IDisplayedInFolder
			{
				if (item.DisplayFolderPath.IsNotEmpty())
				{
					GetOrAddDisplayFolder(nodes, parentId, item.DisplayFolderPath, folderType).Children.Add(Node(createId(item)));
					return;
				}
				nodes.Add(Node(createId(item)));
			}

			/// <summary>
			/// Walks the path one segment at a time and creates or reuses a folder at each depth.
			/// It returns the deepest folder. Example: "A\B" finds or adds "A" in nodes, then "A\B"
			/// inside A. Folder ids carry the full path, so two folders named B at different depths
			/// stay separate.
			/// </summary>
			private DimensionTreeNode GetOrAddDisplayFolder(List<DimensionTreeNode> nodes, IDimensionTreeNodeSpecifier parentId, string displayFolder, DisplayFolderType type)
			{
				string[] folders = displayFolder.Split('\\');

				DimensionTreeNode lastNode = null;
				folders.ForEach((_, i) =>
				{
					string folderPath = string.Join("\\", folders.Take(i + 1));
					// The lookup compares against a specifier built directly, while new nodes get
					// their id from the id factory. Reuse depends on those two comparing equal.
					var node = GetOrAdd(nodes, new DisplayFolderNodeSpecifier(parentId, type, folderPath), () => Node(_idFactory.DisplayFolder(parentId, folderPath, type)));
					lastNode = node;
					nodes = node.Children;
				});

				return lastNode;
			}

			public IEnumerable<DimensionTreeNode> DisplayFolder(DisplayFolderNodeSpecifier node)
			{
				// Folder contents are not stored anywhere. The folder's tree parent is visited
				// again to rebuild its full child list, and this folder is then found by id in
				// pre-order.
				var parentNode = node.FolderTreeParent.Accept(this)
									 .AsTree()
									 .PreOrderTree().FirstOrDefault(n => n.Id.Equals(node));
				// If the folder is not found, the result is an empty sequence and not null.
				return (parentNode?.Children).EmptyIfNull();
			}

			public IEnumerable<DimensionTreeNode> MeasureGroup(MeasureGroupNodeSpecifier node)
			{
				// Rebuilds the whole measures subtree and returns the children of the group whose
				// name matches. Unknown groups give an empty result.
				var measuresDimensionNode = MeasuresDimensionChildren().FirstOrDefault(m => m.Id.IfIs<MeasureGroupNodeSpecifier>(mg => mg.MeasureGroupName == node.MeasureGroupName));
				return measuresDimensionNode?.Children ?? Enumerable.Empty<DimensionTreeNode>();
			}

			public IEnumerable<DimensionTreeNode> NamedSet(NamedSetNodeSpecifier node)
			{
				return Enumerable.Empty<DimensionTreeNode>();
			}

			public IEnumerable<DimensionTreeNode> DimensionAttribute(DimensionAttributeNodeSpecifier node)
			{
				return HierarchyLike(node);
			}

			public IEnumerable<DimensionTreeNode> MemberPropertiesFolder(MemberPropertiesFolderNodeSpecifier node)
			{
				var level = _dimensionTreeDataManager.GetLevel(node.LevelUniqueName);
				// Flattens the folder away. If the level has no properties, MemberProperties
				// yields nothing and the result is empty.
				return MemberProperties(level).SelectMany(folder => folder.Children);
			}

			private IEnumerable<DimensionTreeNode> MemberProperties(IPelvazoLevel level)
			{
				// The folder is filled and marked populated at once. It is yielded only when it
				// holds at least one property.
				var folder = Node(_idFactory.MemberPropertiesFolder(level));
				folder.Children = _dimensionTreeDataManager.GetLevelMemberProperties(level.UniqueName).Select(_idFactory.MemberProperty).Select(Node).ToList();
				folder.IsPopulated = true;
				if (folder.Children.Any())
				{
					yield return folder;
				}
			}

			public IEnumerable<DimensionTreeNode> MemberProperty(MemberPropertyNodeSpecifier node)
			{
				return Enumerable.Empty<DimensionTreeNode>();
			}

			public IEnumerable<DimensionTreeNode> TimeFunctionsFolder(TimeFunctionsFolderNodeSpecifier node)
			{
				var timeFunctions = _dimensionTreeDataManager.GetTimeFunctions(node.HierarchyUniqueName);
				// The full folder tree is built from the hierarchized time function templates each
				// time, even when only a subfolder is asked for.
				var rootFolderNode = FunctionFolder(node.HierarchyUniqueName, TemplatesResourceHelper.HierarchizeMenu(timeFunctions, false));
				// Guid.Empty selects the root. Any other folder id is found by searching the built
				// tree in pre-order.
				var templateFolder = node.FolderId == Guid.Empty 
						? rootFolderNode 
						: rootFolderNode.PreOrder().FirstOrDefault(n => n.Id.Equals(node));
				return (templateFolder?.Children).EmptyIfNull();
			}

			private DimensionTreeNode FunctionFolder(string hierarchyUniqueName, TemplateTreeFolderNode templateFolder)
			{
				DimensionTreeNode folderNode = Node(_idFactory.TimeFunctionsFolder(hierarchyUniqueName, templateFolder.Id));

				// Recurses into subfolders. Subfolders come before the function templates, and
				// every folder is marked populated.
				var funcFolderChildren = templateFolder.ChildrenFolders.Values.Select(f => FunctionFolder(hierarchyUniqueName, f));
				var funcChildren = templateFolder.ChildrenTemplates.Values.Select(t => _idFactory.TimeFunction(hierarchyUniqueName, t.Id)).Select(Node);

				folderNode.Children = funcFolderChildren.Concat(funcChildren).ToList();
				folderNode.IsPopulated = true;

				return folderNode;
			}

			public IEnumerable<DimensionTreeNode> TimeFunction(TimeFunctionNodeSpecifier node)
			{
				return Enumerable.Empty<DimensionTreeNode>();
			}

			public IEnumerable<DimensionTreeNode> Search(SearchNodeSpecifier node)
			{
				return Enumerable.Empty<DimensionTreeNode>();
			}

			//Helpers
			private static DimensionTreeNode GetOrAdd(List<DimensionTreeNode> nodes, IDimensionTreeNodeSpecifier id, Func<DimensionTreeNode> createNode)
			{
				// Linear search over one level only, using the first node whose id equals the
				// given id. The factory runs only when no node matches.
				var node = nodes.FirstOrDefault(n => n.Id.Equals(id));
				if (node == null)
				{
					nodes.Add(node = createNode());
				}
				return node;
			}

			private DimensionTreeNode Node(IDimensionTreeNodeSpecifier id)
			{
				// Every node in the visitor is created through the node factory.
				return _nodeFactory.CreateNode(id);
			}
		}
	}
}
