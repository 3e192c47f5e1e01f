/*
 * Holds one evaluated OLAP cell set as a snapshot, with raw cells keyed by address, formatted
 * cells, column, row and row-hierarchy trees, and lookup maps from node and member hashes.
 * Populate comes first: it fills the raw-cell lookup and pulls out the header-formatting and
 * axis-count tuples. Once the trees are assigned, PopulateTreeNodeAddresses gives their nodes
 * addresses and fills the node and member maps. UpdateCellFormatting then rebuilds the formatted
 * cells through CellSetSnapshotFormatter. Paging follows the optional Page rectangle: visible
 * nodes, first and last page flags and the full size all come from tree leaf nodes, and blank
 * nodes do not count toward the page width or height.
 */
using Pelvazo.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Helpers;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets;

[Serializable, NoAutomaticRegistration]
public class CellSetSnapshot : ICellSetSnapshot, ICellSetResults {
	/// <summary>
	/// Raw cells from the evaluated cell set, keyed by cell address. OverrideCellValue changes
	/// entries here in place rather than replacing them.
	/// </summary>
	private readonly CellLookup<PelvazoCell> _rawCellLookup = new();
	/// <summary>
	/// Formatted cells, written by FormatCell and read by the Cell overloads. UpdateCellFormatting
	/// empties the whole lookup, and OverrideCellValue removes single entries.
	/// </summary>
	private readonly CellLookup<IFormattedCell> _formattedCellLookup = new();
	/// <summary>
	/// Cached major and minor axes, rebuilt by CachedMajorMinorAxes whenever the chart SwapSeries
	/// flag changes.
	/// </summary>
	private MajorMinorAxes? _majorMinorAxes;
	/// <summary>
	/// Maps a node address hash to the node and the tree it belongs to. PopulateHashMap fills it,
	/// so it is empty until PopulateTreeNodeAddresses runs.
	/// </summary>
	private readonly Dictionary<NodeAddressHash, NodeCacheItem> _nodeCacheLookup = new();
	private readonly Dictionary<NodeMemberHash, IPelvazoMember> _memberCacheLookup = new();
	/// <summary>
	/// Keeps the row hierarchy nodes under a root, so they can get addresses and hashes in the same
	/// way as the column and row trees.
	/// </summary>
	private readonly NTree<PartialTupleTreeNodeInfo> _rowHierarchiesTree = new();

	/// <summary>
	/// Not serialized, so a deserialized snapshot computes it again on the first read of
	/// FullCellSetSize.
	/// </summary>
	[NonSerialized] private Size? _fullCellSetSize;
	/// <summary>
	/// Lazy lists of visible and leaf nodes. ClearNodesCache resets them after the trees change.
	/// </summary>
	private List<NTreeNode<PartialTupleTreeNodeInfo>>? _visibleColumnNodes;
	private List<NTreeNode<PartialTupleTreeNodeInfo>>? _visibleRowNodes;
	private IReadOnlyList<IAddressedCell>? _cells;
	private List<NTreeNode<PartialTupleTreeNodeInfo>>? _allColumnNodes;
	private List<NTreeNode<PartialTupleTreeNodeInfo>>? _allRowNodes;
	/// <summary>
	/// Slot 0 is for the column axis and slot 1 for the row axis, indexed by logical axis after any
	/// swap. ExtractSpecialTuples fills it.
	/// </summary>
	private readonly PelvazoTuple[] _headerFormattingTuples = new PelvazoTuple[2];
	/// <summary>
	/// Same slot layout as the header-formatting tuples. A null slot means no count summary exists
	/// for that axis, so sizes fall back to other sources.
	/// </summary>
	private readonly PelvazoTuple[] _axisCountTuples = new PelvazoTuple[2];
	/// <summary>
	/// BuildCellAddress reads this with a null-conditional, so when the cache is absent it builds a
	/// fresh address instead of failing.
	/// </summary>
	[NonSerialized] private readonly Dictionary<(TupleHash, TupleHash), CellAddress> _cellAddressCache = new();

	public CellSetSnapshot(CellSetResource cellSetResource, IPagingRectangle? page) {
		ResourceInstance = cellSetResource;
		Page = page;
	}

	/// <summary>
	/// The raw lookup must be filled before special tuples are extracted. Both steps read the same
	/// cell set, and a null cell set throws.
	/// </summary>
	public void Populate(IPelvazoCellSet cellSet, bool axesSwapped) {
		if (cellSet == null) {
			throw new ArgumentNullException("cellSet");
		}

		PopulateLookup(cellSet);
		ExtractSpecialTuples(cellSet, axesSwapped);
	}

	/// <summary>
	/// Goes through every pair of axis-0 and axis-1 tuples and stores the address and raw cell for
	/// each, so 3 column tuples and 4 row tuples give 12 entries. The header-formatting and
	/// axis-count tuples are included too, which is why AxisCountFromSummary can later read them
	/// through RawCell.
	/// </summary>
	private void PopulateLookup(IPelvazoCellSet cellSet) {
		int rowIndex = 0;
		foreach (PelvazoTuple columnTuple in cellSet.Axes[0].Tuples) {
			int colIndex = 0;
			foreach (PelvazoTuple rowTuple in cellSet.Axes[1].Tuples) {
				CellAddress cellAddress = BuildCellAddress(columnTuple, rowTuple);
				CacheCellAddress(columnTuple, rowTuple, cellAddress);
				_rawCellLookup[cellAddress] = cellSet[colIndex, rowIndex];
				++colIndex;
			}

			++rowIndex;
		}
	}

	private void CacheCellAddress(IPelvazoTuple colTuple, IPelvazoTuple rowTuple, CellAddress cellAddress) {
		_cellAddressCache[CellAddressCacheKey(colTuple, rowTuple)] = cellAddress;
	}

	private static (TupleHash, TupleHash) CellAddressCacheKey(IPelvazoTuple colTuple, IPelvazoTuple rowTuple) {
		// The pair of tuple hashes in hash order: (col, row) and (row, col) lookups match —
		// important because FormatCell may pass the Row-axis tuple first when nodes come
		// from the col-leaves loop.
		return colTuple.TupleHash.CompareTo(rowTuple.TupleHash) <= 0
			? (colTuple.TupleHash, rowTuple.TupleHash)
			: (rowTuple.TupleHash, colTuple.TupleHash);
	}

	public CellSetResource ResourceInstance { get; }

	public NTree<PartialTupleTreeNodeInfo> RowTree { get; set; } = new NTree<PartialTupleTreeNodeInfo>();

	public NTree<PartialTupleTreeNodeInfo> ColumnTree { get; set; } = new NTree<PartialTupleTreeNodeInfo>();

	public ICellSetTree MajorTree => AxisTree(MajorAxis);

	public ICellSetTree MinorTree => AxisTree(MinorAxis);

	public string ResourceName => ResourceInstance.Name.Value;

	public AxisIndex MajorAxis => CachedMajorMinorAxes.Major;

	public AxisIndex MinorAxis => CachedMajorMinorAxes.Minor;

	/// <summary>
	/// Major and Minor come from the resource. The stored SwapSeries value is compared with the
	/// current chart setting, so toggling it gives a fresh pair on the next read.
	/// </summary>
	private MajorMinorAxes CachedMajorMinorAxes {
		get {
			if (_majorMinorAxes == null || _majorMinorAxes.SwapSeries != ResourceInstance.ChartAppearance.SwapSeries) {
				_majorMinorAxes = new MajorMinorAxes(SwapSeries: ResourceInstance.ChartAppearance.SwapSeries,
					Major: ResourceInstance.MajorAxis, Minor: ResourceInstance.MinorAxis);
			}

			return _majorMinorAxes;
		}
	}

	/// <summary>
	/// Trees yields ColumnTree first and RowTree second, so an axis index cast to 0 selects the
	/// column tree and 1 selects the row tree.
	/// </summary>
	private ICellSetTree AxisTree(AxisIndex index) {
		return Trees.ElementAt((int)index).AsCellSetTree();
	}

	public IEnumerable<NTree<PartialTupleTreeNodeInfo>> Trees {
		get {
			yield return ColumnTree;
			yield return RowTree;
		}
	}

	/// <summary>
	/// The setter replaces the root's children. New nodes have no addresses or hash-map entries
	/// until PopulateTreeNodeAddresses is called.
	/// </summary>
	public IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> RowHierarchies {
		get => _rowHierarchiesTree.Root.Children;
		set {
			_rowHierarchiesTree.Root.Children.Clear();
			_rowHierarchiesTree.Root.AddChildren(value);
		}
	}

	public IPagingRectangle? Page { get; }

	public virtual Size FullPageableSize => FullCellSetSize;

	public virtual bool IsExpandable => true; // because they aren't pageable, unless overridden

	/// <summary>
	/// When both axis sizes are known, from leaf counts or count summaries, they are used directly.
	/// If either is -1, the resource evaluator computes the query dimensions instead. The result is
	/// cached until OverrideFullCellSetSize replaces it.
	/// </summary>
	public Size FullCellSetSize {
		get {
			if (_fullCellSetSize == null) {
				int hs = FullHorizontalSize;
				int vs = FullVerticalSize;
				_fullCellSetSize = hs >= 0 && vs >= 0 ? new Size(hs, vs) : ResourceInstance.CreateEvaluator().EvaluateQueryDimensions();
			}

			return _fullCellSetSize;
		}
	}

	public void OverrideFullCellSetSize(Size? size) {
		_fullCellSetSize = size;
	}

	/// <summary>
	/// If every column fits on this page, the size is the count of leaf columns. Otherwise it is
	/// read from the axis-count summary, and -1 means unknown.
	/// </summary>
	private int FullHorizontalSize {
		get {
			if (!HaveAllColumns) {
				if (!AxisCountSummaryIsAvailable(0, VisibleRowNodes)) return -1;
				return AxisCountFromSummary(0, VisibleRowNodes);
			}

			return AllColumnNodes.Count();
		}
	}

	private int FullVerticalSize {
		get {
			if (!HaveAllRows) {
				if (!AxisCountSummaryIsAvailable(1, VisibleColumnNodes)) return -1;
				return AxisCountFromSummary(1, VisibleColumnNodes);
			}

			return AllRowNodes.Count();
		}
	}

	private bool HaveAllColumns => IsFirstHorizontalPage && IsLastHorizontalPage;

	private bool HaveAllRows => IsFirstVerticalPage && IsLastVerticalPage;

	/// <summary>
	/// The count sits in the cell where the count tuple meets a node on the opposite axis, so it
	/// needs both the tuple and at least one visible node there.
	/// </summary>
	private bool AxisCountSummaryIsAvailable(int axis, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> oppositeAxisVisibleNodes) {
		return _axisCountTuples[axis] != null && oppositeAxisVisibleNodes.Any();
	}

	/// <summary>
	/// Takes the first non-null raw cell value along the opposite axis and truncates it: 250.0
	/// gives 250. A missing value, or one that is not a double, gives -1.
	/// </summary>
	private int AxisCountFromSummary(int axis, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> oppositeAxisVisibleNodes) {
		double? totalColumnCountDouble = oppositeAxisVisibleNodes
			.Select(n => RawCell(_axisCountTuples[axis], n.NodeValue.Address.Tuple))
			.NotNull().Where(c => c.Value != null)
			.FirstOrDefault()?.Value as double?;

		return totalColumnCountDouble == null ? -1 : (int) totalColumnCountDouble;
	}

	public IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> VisibleColumnNodes =>
		_visibleColumnNodes ?? (_visibleColumnNodes = CalculateVisibleColumnNodes().ToList());

	/// <summary>
	/// When paged, it starts from the page start and takes up to Page.Width non-blank column
	/// leaves. Without a page, every leaf is visible.
	/// </summary>
	private IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> CalculateVisibleColumnNodes() {
		if (Page != null) {
			return VisibleWithBlankNodes(ColumnsFromPageStart, Page.Width);
		}

		return AllColumnNodes;
	}

	public virtual IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> VisibleRowNodes =>
		_visibleRowNodes ?? (_visibleRowNodes = CalculateVisibleRowNodes().ToList());

	protected virtual IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> CalculateVisibleRowNodes() {
		if (Page != null) {
			return VisibleWithBlankNodes(RowsFromPageStart, Page.Height);
		}

		return AllRowNodes;
	}

	/// <summary>
	/// Blank nodes compare with the current counter without raising it, so they are kept but not
	/// counted. With a limit of 2 and nodes A, blank, B, C: A passes 0&lt;2 (i becomes 1), blank
	/// passes 1&lt;2, B passes 1&lt;2 (i becomes 2), and C fails 2&lt;2. The counter lives in the
	/// closure, so the result must be enumerated once, as the Visible properties do with ToList.
	/// </summary>
	private IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> VisibleWithBlankNodes(
		IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> nodes, int nonBlankNodesCount) {
		int i = 0;
		return nodes.TakeWhile(n => (n.IsBlank() ? i : i++) < nonBlankNodesCount);
	}

	/// <summary>
	/// A linear search over the pre-order of the row tree, then the column tree. It returns the
	/// first tuple with a matching hash, or null.
	/// </summary>
	public IPelvazoTuple? GetTuple(TupleHash tupleHash) {
		var nodeInfos = RowTree.PreOrder
			.Concat(ColumnTree.PreOrder).Select(n => n.NodeValue).NotNull();

		var tuples = nodeInfos.Select(n => n.Address.Tuple).NotNull();

		return tuples.FirstOrDefault(t => t.TupleHash == tupleHash);
	}

	/// <summary>
	/// Returns null for an unknown hash, which includes every hash before PopulateTreeNodeAddresses
	/// has run.
	/// </summary>
	public virtual NodeSelection? FindNode(NodeAddressHash nodeHash) {
		NodeCacheItem? nodeCacheItem = _nodeCacheLookup.Get(nodeHash);
		
		if (nodeCacheItem == null) {
			return null;
		}

		return CreateSelection(nodeCacheItem.Node, nodeCacheItem.Tree);
	}

	private static NodeSelection CreateSelection(NTreeNode<PartialTupleTreeNodeInfo> node, SnapshotTree tree) {
		return new NodeSelection(node.NodeValue.Address, tree);
	}

	/// <summary>
	/// Both hashes must resolve, and exactly one must come from each of the column and row trees.
	/// Otherwise the result is null.
	/// </summary>
	public CellSelection? FindCell(NodeAddressHash nodeHash1, NodeAddressHash nodeHash2) {
		// we don't know which dimension is on which axis, so we find one on columns, and one on rows
		NodeSelection[] selections = new[] { FindNode(nodeHash1), FindNode(nodeHash2) }.NotNull().ToArray();
		NodeSelection? columnSelection = selections.SingleOrDefaultIfMore(n => n.Tree == SnapshotTree.Columns);
		NodeSelection? rowSelection = selections.SingleOrDefaultIfMore(n => n.Tree == SnapshotTree.Rows);
		if (columnSelection != null && rowSelection != null) {
			return new CellSelection(BuildCellTuple(columnSelection.Address.Tuple, rowSelection.Address.Tuple),
				columnSelection, rowSelection);
		}

		return null;
	}

	public IPelvazoMember? GetMember(NodeMemberHash memberHash) {
		return _memberCacheLookup.Get(memberHash);
	}

	public NTreeNode<PartialTupleTreeNodeInfo>? FindNode(NodeSelection nodeSelection) {
		NodeCacheItem? nodeCacheItem = _nodeCacheLookup.Get(nodeSelection.Address.Hash);
		return nodeCacheItem?.Node;
	}

	/// <summary>
	/// Built lazily as the product of major leaves and minor leaves, in major-leaf order. Each
	/// entry holds the formatted cell, which is null if that cell was never formatted.
	/// UpdateCellFormatting resets this list.
	/// </summary>
	public IReadOnlyList<IAddressedCell> Cells =>
		_cells ??= MajorTree.TreeLeaves().SelectMany(majorNode =>
			MinorTree.TreeLeaves().Select(minorNode => CreateAddressedCell(majorNode, minorNode))).ToList();

	private AddressedCell CreateAddressedCell(ICellSetNode majorNode, ICellSetNode minorNode) {
		IPelvazoTuple majorTuple = majorNode.Tuple;
		IPelvazoTuple minorTuple = minorNode.Tuple;
		IPelvazoTuple cellTuple = BuildCellTuple(majorTuple, minorTuple);
		IFormattedCell cellByMajorMinor = CellByMajorMinor(majorTuple, minorTuple);
		return new AddressedCell(majorTuple, minorTuple, cellTuple, cellByMajorMinor);
	}

	public bool IsLastPage(int axis) {
		return axis == 0 ? IsLastHorizontalPage : IsLastVerticalPage;
	}

	/// <summary>
	/// This is the last page when the non-blank columns left from the page start fit within the
	/// page width.
	/// </summary>
	private bool IsLastHorizontalPage => Page == null || ColumnsFromPageStart.Count(n => !n.IsBlank()) <= Page.Width;

	protected virtual bool IsLastVerticalPage => Page == null || RowsFromPageStart.Count(n => !n.IsBlank()) <= Page.Height;

	protected virtual IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> ColumnsFromPageStart {
		// On any page but the first, the first column leaf is dropped before paging and counting.
		get { return !IsFirstPage(0) ? AllColumnNodes.Skip(1) : AllColumnNodes; }
	}

	protected IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> RowsFromPageStart {
		get { return !IsFirstPage(1) ? AllRowNodes.Skip(1) : AllRowNodes; }
	}

	public bool IsFirstPage(int axisIndex) {
		return axisIndex == 0 ? IsFirstHorizontalPage : IsFirstVerticalPage;
	}

	private bool IsFirstHorizontalPage => Page == null || Page.ColumnsStart == 0;

	private bool IsFirstVerticalPage => Page == null || Page.RowsStart == 0;

	protected IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> AllColumnNodes {
		get { return _allColumnNodes ?? (_allColumnNodes = ColumnTree.LeafNodesOnly.ToList()); }
	}

	private IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> AllRowNodes {
		get { return _allRowNodes ?? (_allRowNodes = RowTree.LeafNodesOnly.ToList()); }
	}

	public PelvazoTuple HeaderFormattingColumn => _headerFormattingTuples[0];

	public PelvazoTuple HeaderFormattingRow => _headerFormattingTuples[1];

	public virtual string? SizeWarning => null;

	/// <summary>
	/// Empty only on the first page in both directions, and only when either tree has no top-level
	/// nodes.
	/// </summary>
	public bool IsEmpty =>
		(Page == null || (Page.ColumnsStart == 0 && Page.RowsStart == 0)) &&
		(ColumnTree.Root.Children.None() || RowTree.Root.Children.None());

	/// <summary>
	/// GetMaxDepth counts the root level, so subtracting one gives the number of header levels.
	/// </summary>
	public int ColumnHeaderDepth => ColumnTree.GetMaxDepth(ColumnTree.Root) - 1;

	public int RowHeaderDepth => RowTree.GetMaxDepth(RowTree.Root) - 1;

	/// <summary>
	/// A later page with no cells means paging has moved past the data.
	/// </summary>
	public virtual bool IsPastEndOfResults => Cells.None() && Page != null && (Page.ColumnsStart > 0 || Page.RowsStart > 0);

	public PelvazoCell RawCell(NTreeNode<PartialTupleTreeNodeInfo> node, NTreeNode<PartialTupleTreeNodeInfo> otherAxisNode) {
		CellAddress cellAddress = BuildCellAddress(node.NodeValue.Address.Tuple, otherAxisNode.NodeValue.Address.Tuple);
		return _rawCellLookup[cellAddress];
	}

	public PelvazoCell RawCell(IPelvazoTuple colAddress, IPelvazoTuple rowAddress) {
		CellAddress cellAddress = BuildCellAddress(colAddress, rowAddress);
		return _rawCellLookup[cellAddress];
	}

	/// <summary>
	/// A raw cell with a format string but no formatted value that touches a member property gets a
	/// patched copy. Its formatted text is zero formatted with the converted format string, and its
	/// value and properties are kept. A missing raw cell leaves the formatted lookup unchanged.
	/// </summary>
	public void FormatCell(NTreeNode<PartialTupleTreeNodeInfo> node, NTreeNode<PartialTupleTreeNodeInfo> otherAxisNode, NumberFormat? format) {
		var cellAddress = BuildCellAddress(node.NodeValue.Address.Tuple, otherAxisNode.NodeValue.Address.Tuple);
		PelvazoCell? rawCell = _rawCellLookup[cellAddress];
		if (rawCell != null) {
			PelvazoCell formatPatchedCell = rawCell.FormattedValue.IsNullOrEmpty() && rawCell.FormatString.IsNotEmpty() && IsMemberPropertyCell(node, otherAxisNode)
				? new PelvazoCell(rawCell.Value, 0.ToString(MdxFormatString.ConvertToDotNetFormatString(rawCell.FormatString)), rawCell.Properties.ToDictionary())
				: rawCell;
			_formattedCellLookup[cellAddress] = new FormattedCell(formatPatchedCell, format);
		}
	}

	/// <summary>
	/// True when any member of either tuple is a QueryMember whose source query part resolves to a
	/// MemberProperty.
	/// </summary>
	private bool IsMemberPropertyCell(NTreeNode<PartialTupleTreeNodeInfo> node, NTreeNode<PartialTupleTreeNodeInfo> otherAxisNode) {
		return node.NodeValue.Address.Tuple.Members
			.Concat(otherAxisNode.NodeValue.Address.Tuple.Members)
			.Any(m => m is QueryMember qm && ResourceInstance.Query.FindQueryPart(qm.SourceQueryPartId, false) is MemberProperty);
	}

	public IFormattedCell? Cell(NTreeNode<PartialTupleTreeNodeInfo> colNode, NTreeNode<PartialTupleTreeNodeInfo> rowNode) {
		return Cell(colNode.NodeValue.Address.Tuple, rowNode.NodeValue.Address.Tuple);
	}

	public IFormattedCell? Cell(IPelvazoTuple colAddress, IPelvazoTuple rowAddress) {
		CellAddress cellAddress = BuildCellAddress(colAddress, rowAddress);
		return _formattedCellLookup[cellAddress];
	}

	public IFormattedCell? Cell(CellAddress cellAddress) {
		return _formattedCellLookup[cellAddress];
	}

	/// <summary>
	/// When the major axis is the X axis the major tuple is the column, otherwise the two tuples
	/// are swapped.
	/// </summary>
	public IFormattedCell? CellByMajorMinor(IPelvazoTuple majorTuple, IPelvazoTuple minorTuple) {
		return MajorAxis == AxisIndex.XAxis ? Cell(majorTuple, minorTuple) : Cell(minorTuple, majorTuple);
	}

	public void OverrideCellValue(NTreeNode<PartialTupleTreeNodeInfo> colNode, NTreeNode<PartialTupleTreeNodeInfo> rowNode, 
		object value, string formattedValue) {
		OverrideCellValue(colNode.NodeValue.Address.Tuple, rowNode.NodeValue.Address.Tuple, value, formattedValue);
	}

	/// <summary>
	/// Changes the raw cell in place and drops its formatted entry, so Cell returns null for it
	/// until formatting runs again. The address is built directly, without the address cache.
	/// </summary>
	private void OverrideCellValue(IPelvazoTuple colTuple, IPelvazoTuple rowTuple, object? value, string formattedValue) {
		CellAddress cellAddress = new CellAddress(BuildCellTuple(colTuple, rowTuple).Members);
		var rawCell = _rawCellLookup[cellAddress];
		if (rawCell != null) {
			rawCell.Value = value;
			rawCell.FormattedValue = formattedValue;
			_formattedCellLookup.Remove(cellAddress);
		}
	}

	public CellAddress BuildCellAddress(NTreeNode<PartialTupleTreeNodeInfo> colNode, NTreeNode<PartialTupleTreeNodeInfo> rowNode) {
		PelvazoTuple colTuple = colNode.NodeValue.Address.Tuple;
		PelvazoTuple rowTuple = rowNode.NodeValue.Address.Tuple;
		return BuildCellAddress(colTuple, rowTuple);
	}

	public CellAddress BuildCellAddress(IPelvazoTuple colTuple, IPelvazoTuple rowTuple) {
		// Cache hit path: BuildCellTuple depends only on (colTuple, rowTuple) — not on which pass
		// is building this cell — so reusing the previously-allocated CellAddress for the same
		// tuple pair is safe. Major↔minor axis rotation only swaps the lookup arguments.
		return _cellAddressCache?.GetOrDefault(CellAddressCacheKey(colTuple, rowTuple))
			?? new CellAddress(BuildCellTuple(colTuple, rowTuple));
	}

	public PelvazoTuple BuildCellTuple(IPelvazoTuple colTuple, IPelvazoTuple rowTuple) {
		return BuildCellTuple(colTuple, rowTuple, false);
	}

	/// <summary>
	/// Column members come first, then row members, and each axis is added only if
	/// ShouldIncludeAxisTuples allows it. Any blank member in either tuple forces both axes to be
	/// included.
	/// </summary>
	public PelvazoTuple BuildCellTuple(IPelvazoTuple colTuple, IPelvazoTuple rowTuple, bool ignoreEmptyAxis) {
		var blankCount = colTuple.Members.Concat(rowTuple.Members).Select(m => m.UniqueName).Count(PartialTupleTreeNodeInfo.IsBlankMember);
		var combinedMembers = (ShouldIncludeAxisTuples(ResourceInstance.Query.ColumnsAxis, ignoreEmptyAxis, blankCount > 0)
				? AxisMembers(colTuple)
				: Array.Empty<IPelvazoMember>())
			.Concat(ShouldIncludeAxisTuples(ResourceInstance.Query.RowsAxis, ignoreEmptyAxis, blankCount > 0)
				? AxisMembers(rowTuple)
				: Array.Empty<IPelvazoMember>());
		return new PelvazoTuple(combinedMembers);
	}

	/// <summary>
	/// Tuples without a Measures member stop right after their first summary member: members A,
	/// Total, B give A, Total. Tuples with measures are kept whole.
	/// </summary>
	private static IEnumerable<IPelvazoMember> AxisMembers(IPelvazoTuple tuple) {
		return !tuple.Members.Any(m => m.Hierarchy == "[Measures]")
			? TakeUntilFirstSummaryMember(tuple)
			: tuple.Members;
	}

	private static IEnumerable<IPelvazoMember> TakeUntilFirstSummaryMember(IPelvazoTuple tuple) {
		foreach (IPelvazoMember member in tuple.Members) {
			yield return member;
			if (QueryPart.IsSummaryUniqueName(member.UniqueName)) {
				break;
			}
		}
	}

	/// <summary>
	/// A null axis is always left out. Otherwise the axis is included when empty axes are not being
	/// ignored, when it has sets, or when a blank node is present.
	/// </summary>
	protected virtual bool ShouldIncludeAxisTuples(Axis axis, bool ignoreEmptyAxis, bool blankNodePresent) {
		return axis != null && ((!ignoreEmptyAxis || axis.Sets.Sets.Any()) || blankNodePresent);
	}

	public virtual IEnumerable<HashSet<IPelvazoLevel>> BuildTreeLevelSets() {
		ICubeDefinition cubeDef = CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection);
		return Trees.Select(tree => BuildTreeLevelSet(tree, cubeDef));
	}

	/// <summary>
	/// Walks the tree in pre-order and skips nodes whose unique name
	/// QueryPart.IsPelvazoMemberUniqueName flags. It looks up each level by hierarchy and level
	/// number, drops levels it cannot resolve, and lets the set remove duplicates.
	/// </summary>
	protected static HashSet<IPelvazoLevel> BuildTreeLevelSet(NTree<PartialTupleTreeNodeInfo> tree, ICubeDefinition cubeDef) {
		return tree.PreOrder.Where(n => n.HasMember() && !QueryPart.IsPelvazoMemberUniqueName(n.NodeValue.Member.UniqueName))
			.Select(n => cubeDef.GetLevel(n.NodeValue.Member.Hierarchy, n.NodeValue.Member.LNum)).NotNull().ToHashSet();
	}

	// the special tuples for header formatting and axis counting are not part of the CellSetNode tree
	// but are extracted from the cell set to be used in calculation without returning them to the client,
	// so that the actual requested cell set can be rewritten and re-evaluated
	private void ExtractSpecialTuples(IPelvazoCellSet cellSet, bool axesSwapped) {
		// i is the logical axis and axisIndex the physical one, so swapped axes still store into
		// the logical slot. Only the first two tuples of each axis are checked, and a later match
		// overwrites an earlier one.
		for (int i = 0; i < 2; ++i) {
			int axisIndex = axesSwapped ? 1 - i : i;
			foreach (PelvazoTuple tuple in cellSet.Axes[axisIndex].Tuples.EnumerateShallowCopy().Take(2)) {
				string firstMemberUniqueName = tuple.Members.First().UniqueName;
				if (firstMemberUniqueName.Contains(CellSetEvaluator.HeaderFormattingMarker)) {
					_headerFormattingTuples[i] = tuple;
				} else if (firstMemberUniqueName.Contains(DomGenerator.AxisCountMarker)) {
					_axisCountTuples[i] = tuple;
				}
			}
		}
	}

	/// <summary>
	/// Addresses must be filled before the hash maps, because the maps are keyed by Address.Hash.
	/// </summary>
	public void PopulateTreeNodeAddresses() {
		ColumnTree.PopulateAddresses();
		RowTree.PopulateAddresses();
		_rowHierarchiesTree.PopulateAddresses();
		PopulateHashMap(ColumnTree, SnapshotTree.Columns);
		PopulateHashMap(RowTree, SnapshotTree.Rows);
		PopulateHashMap(_rowHierarchiesTree, SnapshotTree.RowHierarchies);
	}

	/// <summary>
	/// Only nodes that carry a member are added. A duplicate hash overwrites the earlier entry, so
	/// the later node in pre-order wins.
	/// </summary>
	private void PopulateHashMap(NTree<PartialTupleTreeNodeInfo> tree, SnapshotTree snapshotTree) {
		tree.PreOrder.Where(n => n.HasMember()).ForEach(n => {
			PartialTupleTreeNodeInfo nodeInfo = n.NodeValue;
			CellSetNode cellSetNode = new CellSetNode(n); // lazily-called constructor that populates (possibly evaluates) info
			_nodeCacheLookup[nodeInfo.Address.Hash] = new NodeCacheItem(n, snapshotTree);
			_memberCacheLookup[cellSetNode.MemberHash] = nodeInfo.Member;
		});
	}

	public string? GetHierarchyCaption(string hierarchyUniqueName) {
		if (HierarchyIsFromDynamicDimensionality(hierarchyUniqueName)) {
			return null;
		}

		return ResourceInstance.CubeDef.GetHierarchy(hierarchyUniqueName)?.Caption;
	}

	/// <summary>
	/// A hierarchy counts as dynamic when an axis with dynamic dimensionality lists it, or when no
	/// axis lists it at all. Either case makes GetHierarchyCaption return null.
	/// </summary>
	private bool HierarchyIsFromDynamicDimensionality(string hierarchyUniqueName) {
		bool caseOne = ResourceInstance.Query.Axes.Where(axis => axis.DynamicDimensionality.Any())
			.Any(axis => axis.Dimensionality.Contains(hierarchyUniqueName));
		bool caseTwo = ResourceInstance.Query.Axes.None(axis => axis.Dimensionality.Contains(hierarchyUniqueName));
		return caseOne || caseTwo;
	}

	/// <summary>
	/// The formatted lookup is cleared before formatting so no stale entries survive. Cells is
	/// reset afterwards so its next read picks up the new formatted cells.
	/// </summary>
	public void UpdateCellFormatting() {
		_formattedCellLookup.Clear();
		CellSetSnapshotFormatter.FormatCells(this);
		_cells = null;
	}

	/// <summary>
	/// Call this after changing the trees. It does not reset Cells or the full size.
	/// </summary>
	public void ClearNodesCache() {
		_allRowNodes = null;
		_allColumnNodes = null;
		_visibleRowNodes = null;
		_visibleColumnNodes = null;
	}

	[Serializable]
	private class NodeCacheItem {
		public NodeCacheItem(NTreeNode<PartialTupleTreeNodeInfo> node, SnapshotTree tree) {
			Node = node;
			Tree = tree;
		}
		
		public NTreeNode<PartialTupleTreeNodeInfo> Node { get; }
		
		public SnapshotTree Tree { get; }
	}

	/// <summary>
	/// SwapSeries is stored so CachedMajorMinorAxes can notice when the chart setting changes.
	/// </summary>
	private record MajorMinorAxes(bool SwapSeries, AxisIndex Major, AxisIndex Minor);
}
