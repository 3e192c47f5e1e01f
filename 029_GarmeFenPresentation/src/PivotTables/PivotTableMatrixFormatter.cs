/*
 * Turns a snapshot adapter plus its two header trees into the four regions of a formatted pivot
 * table: the hierarchy-header corner, the column headers, the row headers and the content grid.
 * Header regions are built by letting each tree lay out its nodes and converting each placed node
 * into a formatted cell. Content cells come from every row-leaf and column-leaf pair. Settings
 * decide which header regions are built; an empty snapshot yields four empty matrices.
 */
using System;
using System.Linq;

using Pelvazo.Attributes;
using Pelvazo.Collections;
using GarmeFen.Presentation.PivotTables.CellFormatting;


namespace GarmeFen.Presentation.PivotTables
{
	internal class PivotTableMatrixFormatter : IPivotTableMatrixFormatter
	{
		private readonly IFormattedCellFactory _formattedCellFactory;
		private readonly ICellSetSnapshotAdapter _snapshot;
		private readonly IPivotTableHeaderTree _columnTree;
		private readonly IPivotTableHeaderTree _rowTree;
		private readonly IPivotTableFormatter _pivotTableFormatter;

		public PivotTableMatrixFormatter
			( [NotNull] IFormattedCellFactory formattedCellFactory
			, [NotNull] ICellSetSnapshotAdapter snapshot
			, [NotNull] IPivotTableFormatter pivotTableFormatter
			, [NotNull] IPivotTableHeaderTree columnTree
			, [NotNull] IPivotTableHeaderTree rowTree
			) {
			_formattedCellFactory = formattedCellFactory ?? throw new ArgumentNullException( "formattedCellFactory" );
			_snapshot = snapshot ?? throw new ArgumentNullException( "snapshot" );
			_columnTree = columnTree ?? throw new ArgumentNullException( "columnTree" );
			_rowTree = rowTree ?? throw new ArgumentNullException( "rowTree" );
			_pivotTableFormatter = pivotTableFormatter ?? throw new ArgumentNullException( "pivotTableFormatter" );
		}

		public IPivotTableMatrix<FormattedPivotTableCell> CreateMatrix(PivotTableSettings settings)
		{
			if (_snapshot.IsEmpty)
			{
				return new PivotTableMatrix<FormattedPivotTableCell>(EmptyMatrix, EmptyMatrix, EmptyMatrix, EmptyMatrix);
			}
			
			// The corner above the row headers is built only when both column and row headers are
			// included.
			var hierarchyHeaders = (settings.IncludeColumnHeaders() && settings.IncludeRowHeaders())
				? GetRowHierarchiesMatrix(settings)
				: EmptyMatrix;

			// The tree passes its x and y position; the lambda forwards x as columnIndex and y as
			// rowIndex.
			var columnHeaders = (settings.IncludeColumnHeaders()) ? _columnTree.CreateMatrix((node, headerInfo, columnIndex, rowIndex) => CreateHeaderCell(node, headerInfo, rowIndex, columnIndex, settings)) : EmptyMatrix;
			var rowHeaders = (settings.IncludeRowHeaders()) ? _rowTree.CreateMatrix((node, headerInfo, columnIndex, rowIndex) => CreateHeaderCell(node, headerInfo, rowIndex, columnIndex, settings)) : EmptyMatrix;
			var content = GetContentMatrix(settings);
			return new PivotTableMatrix<FormattedPivotTableCell>(hierarchyHeaders, columnHeaders, rowHeaders, content);
		}
		
		private static IMatrix<FormattedPivotTableCell> EmptyMatrix {
			get { return Matrix<FormattedPivotTableCell>.Empty; }
		}

		private IMatrix<FormattedPivotTableCell> GetRowHierarchiesMatrix(PivotTableSettings pivotTableSettings)
		{
			// Corner is as wide as the row header area and as tall as the column header area.
			var rowHeaderMatrix = new Matrix<FormattedPivotTableCell>(_rowTree.Depth, _columnTree.Depth);
			var hierarchyNodes = _snapshot.RowHierarchyNodes.ToArray();
			// Walks down the row tree by taking at each level the first child that is neither
			// blank nor a summary, skipping the root. Spacers and memberless nodes are dropped.
			// Horizontal spans are summed per hierarchy name, giving one width per hierarchy, and
			// at most as many widths as there are hierarchy nodes.
			var hierarchySpans = _rowTree.RootNode.Iterate(n => n.Children.SkipWhile(c => c.IsBlank || c.IsSummary).FirstOrDefault())
				.Skip( 1 )
				.Where( n => !n.IsSpacer && n.HasMember )
				.GroupBy( n => n.HierarchyName )
				.Select( g => g.Sum( n => _rowTree.GetHeaderNode( n ).HorizontalSpan ) )
				.Take( hierarchyNodes.Length )
				.ToArray();

			int xIndex = 0;
			// Hierarchy cells go in row 0, left to right. For example, widths 1 and 2 put cells at
			// x 0 and x 1, each as tall as the column tree.
			hierarchyNodes.PairWithOrDefault(hierarchySpans).ForEach((hierarchyNode, hierarchySpan) =>
			{
				rowHeaderMatrix[xIndex, 0] = CreateHierarchyHeaderCell(hierarchyNode, hierarchySpan, _columnTree.Depth, pivotTableSettings);
				xIndex += hierarchySpan;
			});

			return rowHeaderMatrix;
		}

		private FormattedPivotTableCell CreateHeaderCell(IPivotTableNode node, IPivotTableHeaderNode headerInfo, int rowIndex, int columnIndex, PivotTableSettings pivotTableSettings) {	
			// A blank row header stretches to the right edge of the row header area; with a row
			// tree depth of 3 and a blank node at x 1, its width is 2.
			if(node.IsBlank && headerInfo.Region == PivotTableRegion.Row) {
				var verticalSpan = _rowTree.Depth - columnIndex;
				return CreateHeaderCell(node, headerInfo.Region, verticalSpan, headerInfo.VerticalSpan, rowIndex, pivotTableSettings);
			}
			else {
				return CreateHeaderCell(node, headerInfo.Region, headerInfo.HorizontalSpan, headerInfo.VerticalSpan, rowIndex, pivotTableSettings);
			}
		}

		private FormattedPivotTableCell CreateHeaderCell(IPivotTableNode node, PivotTableRegion region, int horizontalSpan, int verticalSpan, int rowIndex, PivotTableSettings pivotTableSettings) {

			// Spacers and non-measure nodes under a summary produce a null cell.
			if(!PivotTableHeaderTree.ExcludeNodeFromMatrix(node)) {
				var formatter = _snapshot.GetHeaderFormatter(node, region, horizontalSpan, verticalSpan, rowIndex);
				return _formattedCellFactory.Create(_pivotTableFormatter, formatter, pivotTableSettings);
			}

			return null;
		}

		private FormattedPivotTableCell CreateHierarchyHeaderCell(IPivotTableNode node, int horizontalSpan, int verticalSpan, PivotTableSettings pivotTableSettings) {
			var formatter = _snapshot.GetHierarchyHeaderFormatter(node, horizontalSpan, verticalSpan);
			return _formattedCellFactory.Create(_pivotTableFormatter, formatter, pivotTableSettings);
		}

		private FormattedPivotTableCell CreateContentCell(IPivotTableNode row, IPivotTableNode column, int rowIndex, PivotTableSettings pivotTableSettings) {
			IContentCellFormatter formatter = _snapshot.GetContentFormatter(row, column, rowIndex);
			return _formattedCellFactory.Create(_pivotTableFormatter, formatter, pivotTableSettings);
		}

		private IMatrix<FormattedPivotTableCell> GetContentMatrix(PivotTableSettings pivotTableSettings) {
			// One cell per column leaf across and per row leaf down, since each tree's length
			// equals its leaf count.
			var contentMatrix = new Matrix<FormattedPivotTableCell>(_columnTree.Length, _rowTree.Length);
			_rowTree.GetLeaves().ForEachCombinationWith(_columnTree.GetLeaves(), (row, column, x, y) => {
				// The y position doubles as the row index given to the content formatter.
				contentMatrix[x, y] = CreateContentCell(row, column, y, pivotTableSettings);
			});
			return contentMatrix;
		}

		public CellBorder TableBorder()
		{
			return _pivotTableFormatter.TableBorder();
		}
	}
}
