/*
 * Assembles a matrix formatter for one snapshot: it builds the column and row header trees from
 * the snapshot's roots and hands the same two tree instances to both the theme formatter and the
 * matrix formatter. That way each tree's size cache is filled once and shared by both. Nothing
 * built here is kept between calls.
 */
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

using GarmeFen.Resources.Themes;

namespace GarmeFen.Presentation.PivotTables
{
	public class PivotTableMatrixFormatterFactory : IPivotTableMatrixFormatterFactory
	{
		private IFormattedCellFactory _formattedCellFactory;
		private IThemeManager _themeManager;

		public PivotTableMatrixFormatterFactory(IFormattedCellFactory formattedCellFactory, IThemeManager themeManager)
		{
			_formattedCellFactory = formattedCellFactory;
			_themeManager = themeManager;
		}

		public IPivotTableMatrixFormatter Create(ICellSetSnapshotAdapter snapshot, PivotTableSettings settings)
		{
			var columnTree = new PivotTableHeaderTree(snapshot.ColumnTreeRoot, PivotTableRegion.Column, settings);
			var rowTree = new PivotTableHeaderTree(snapshot.RowTreeRoot, PivotTableRegion.Row, settings);

			var pivotTableFormatter = new PivotTableFormatter(columnTree, rowTree, _themeManager, settings);
			return new PivotTableMatrixFormatter(_formattedCellFactory, snapshot, pivotTableFormatter, columnTree, rowTree);
		}
	}
}
