using GarmeFen.Core.Localization;
using GarmeFen.Presentation.PivotTables.Styling;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Colors;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables
{
    /// <summary>
    /// Formats one content cell of a pivot table: the cell at a row node and a column node of the
    /// snapshot (written from CellSetSnapshotAdapter, FormattedCellFactory and RowHeaderCellFormatter,
    /// after the header formatters beside it): base cell style, primary/alternate row colour (or the
    /// member-level gradient), parent and summary styles, the cube's own cell colours, then the user's
    /// styles for the cell.
    /// </summary>
    internal class ContentCellFormatter : IContentCellFormatter
    {
        private readonly CellSetSnapshot _snapshot;
        private readonly IPivotTableNode _row;
        private readonly IPivotTableNode _column;
        private readonly int _rowIndex;

        public ContentCellFormatter(CellSetSnapshot snapshot, IPivotTableNode row, IPivotTableNode column, int rowIndex)
        {
            _snapshot = snapshot ?? throw new ArgumentNullException(nameof(snapshot));
            _row = row ?? throw new ArgumentNullException(nameof(row));
            _column = column ?? throw new ArgumentNullException(nameof(column));
            _rowIndex = rowIndex;
        }

        public IFormattedCell Value => _snapshot.Cell(_column.Value.Address.Tuple, _row.Value.Address.Tuple);

        public bool IsSummaryCellStyled => _row.IsSummaryCellStyled || _column.IsSummaryCellStyled;

        private CellAddress Address => _snapshot.BuildCellAddress(_column.Value.Address.Tuple, _row.Value.Address.Tuple);

        /// <summary>The user's note on the cell (the resource's CellAnnotations), or null.</summary>
        public LocalizableString GetAnnotation() => _snapshot.ResourceInstance.CellAnnotations?.Get(Address);

        public void FormatCell(IPivotTableFormatter pivotTableFormatter, CellStyleBuilder styleBuilder)
        {
            styleBuilder.Set(PivotTableStylesProvider.BaseCellStyle);

            if (pivotTableFormatter.IsMemberLevelGradientEnabled)
                styleBuilder.Style.BackgroundColor = pivotTableFormatter.GetLevelGradientColor(styleBuilder.Style.BackgroundColor, _row.MemberLevel);
            else
                styleBuilder.Set(GetAlternatePrimaryRowStyles(_rowIndex, _snapshot, pivotTableFormatter));

            if (_row.IsAggregate || _column.IsAggregate)
                styleBuilder.Set(PivotTableStylesProvider.ParentCellStyle);

            if ((_row.IsSummary || _column.IsSummary) && IsSummaryCellStyled)
                styleBuilder.Set(PivotTableStylesProvider.SummaryCellStyle);

            styleBuilder.Style.HorizontalAlignment = pivotTableFormatter.CellTextAlignment;

            // The cube's FORE_COLOR / BACK_COLOR cell properties, then the user's cell styles, which win.
            var cell = Value;
            var cubeColors = new SerializableDictionary<StyleProperty, string>();
            if (cell != null)
            {
                if (cell.GetProperty("ForeColor").IsNotEmpty())
                    cubeColors[StyleProperty.ForeColor] = cell.GetProperty("ForeColor").GetHtmlColorFromCubeColor();
                if (cell.GetProperty("BackColor").IsNotEmpty())
                    cubeColors[StyleProperty.BackgroundColor] = cell.GetProperty("BackColor").GetHtmlColorFromCubeColor();
            }
            styleBuilder.Set(PivotTableStylesProvider.GetStyles(cubeColors));

            var userStyles = _snapshot.ResourceInstance.PivotTableAppearance.CellStyles?.Get(Address);
            if (userStyles != null)
                styleBuilder.Set(PivotTableStylesProvider.GetStyles(userStyles));
        }

        /// <summary>
        /// The background of a table row: the primary colour on even rows, the alternate one on odd
        /// rows. (The formatter's drill-through pair would serve DrillThroughCellSetSnapshot, which is
        /// still kept out of 030's build.)
        /// </summary>
        public static PivotTableStyleDictionary GetAlternatePrimaryRowStyles(int rowIndex, CellSetSnapshot snapshot, IPivotTableFormatter pivotTableFormatter)
        {
            var color = rowIndex % 2 == 0 ? pivotTableFormatter.PrimaryColor : pivotTableFormatter.AlternateColor;

            var styles = new PivotTableStyleDictionary();
            if (color.IsNotEmpty())
                styles.Add(x => x.BackgroundColor, color);
            return styles;
        }
    }
}
