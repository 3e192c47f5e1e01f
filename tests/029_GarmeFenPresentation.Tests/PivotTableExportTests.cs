/*
 * Builds a small formatted pivot table snapshot from a hand-made cell set adapter and exports it
 * to CSV and to Excel. LaidOut joins a row tree with two year leaves to a column tree with a
 * single Sales leaf. The result is a header row over two data rows. The adapter answers each value
 * cell from a dictionary keyed by the row caption. The Excel test reads the workbook back with
 * EPPlus to check cell types.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GarmeFen.Core.Localization;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Presentation.PivotTables.CellFormatting;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;
using Xunit;

namespace GarmeFen.Presentation.Tests
{
    public class PivotTableExportTests
    {
        [Fact]
        public void A_cell_set_is_laid_out_as_a_pivot_table_and_exported_to_csv()
        {
            // The file name comes from the adapter's Name, "Sales".
            var csv = new CsvFile(LaidOut(), new CsvFormatProvider());

            Assert.Equal("Sales.csv", csv.FileName);
            // Every field is quoted, and lines are split on Environment.NewLine: a header row,
            // then one row per year with its value.
            Assert.Equal(new[] { "\"Year\",\"Sales\"", "\"2023\",\"1500\"", "\"2024\",\"20\"" },
                Encoding.UTF8.GetString(csv.Data).Split(new[] { System.Environment.NewLine }, System.StringSplitOptions.None));
        }

        [Fact]
        public void The_pivot_table_exports_to_an_excel_sheet_with_numbers_kept_as_numbers()
        {
            var data = new OpenXmlFile(LaidOut(PivotTableSettings.Styled), null, new ExcelFormatProvider()).Data;

            using var package = new OfficeOpenXml.ExcelPackage(new System.IO.MemoryStream(data));
            var sheet = package.Workbook.Worksheets["Sales"];
            // Values stay doubles while the year captions stay strings, so numbers are not written
            // as text.
            Assert.Equal(new object[] { "Year", "Sales", "2023", 1500.0, "2024", 20.0 },
                new[] { sheet.Cells[1, 1], sheet.Cells[1, 2], sheet.Cells[2, 1], sheet.Cells[2, 2], sheet.Cells[3, 1], sheet.Cells[3, 2] }.Select(c => c.Value));
            // An "Info" sheet is produced beside the data sheet.
            Assert.NotNull(package.Workbook.Worksheets["Info"]);
        }

        private static FormattedPivotTableSnapshot LaidOut(PivotTableSettings styled = PivotTableSettings.None)
        {
            // The root has a null caption, so HasMember is false; only the leaves stand for
            // members.
            var years = Tree(null, Tree("2023"), Tree("2024"));
            var measures = Tree(null, Tree("Sales"));
            // Keys must match the row captions, because GetContentFormatter looks values up by
            // row.Caption; a caption without a key would throw KeyNotFoundException.
            var values = new Dictionary<string, double> { ["2023"] = 1500, ["2024"] = 20 };
            var factory = new FormattedPivotTableSnapshotFactory(new PivotTableMatrixFormatterFactory(
                new FormattedCellFactory(new ThemeComponentProvider(new ThemeManager()), new CellContentBuilder(), new XmlCellReader()),
                new ThemeManager()));
            // Both header kinds are always included; styling is added only when the caller passes
            // Styled.
            return factory.Create(new Adapter(years, measures, values), PivotTableSettings.IncludeRowHeaders | PivotTableSettings.IncludeColumnHeaders | styled);
        }

        /// <summary>
        /// Every header and content cell is set to Arial 10 through the style builder.
        /// </summary>
        private static void Arial(CellStyleBuilder styleBuilder) => (styleBuilder.Style.Font.FamilyName, styleBuilder.Style.Font.Size) = ("Arial", 10);

        /// <summary>
        /// A node counts as a leaf when it has no children; every node gets the hierarchy name
        /// "Year", including the measure tree.
        /// </summary>
        private static Node Tree(string caption, params Node[] children) => new Node { Caption = caption, HasMember = caption != null, HierarchyName = "Year", Children = children };

        private sealed class Adapter(Node rows, Node columns, Dictionary<string, double> values) : ICellSetSnapshotAdapter
        {
            public bool IsEmpty => false;
            public bool IsQueryRanDiagnosis => false;
            public string Name => "Sales";
            public string CurrentMembers => "";
            public IPivotTableNode ColumnTreeRoot => columns;
            public IPivotTableNode RowTreeRoot => rows;
            /// <summary>
            /// The single row hierarchy node supplies the "Year" caption that heads the row header
            /// column.
            /// </summary>
            public IEnumerable<IPivotTableNode> RowHierarchyNodes => new[] { new Node { Caption = "Year" } };
            public IHeaderCellFormatter GetHeaderFormatter(IPivotTableNode node, PivotTableRegion region, int horizontalSpan, int verticalSpan, int rowIndex) => new Header(node.Caption, horizontalSpan, verticalSpan);
            public IHeaderCellFormatter GetHierarchyHeaderFormatter(IPivotTableNode node, int horizontalSpan, int verticalSpan) => new Header(node.Caption, horizontalSpan, verticalSpan);
            /// <summary>
            /// The value depends only on the row, so the column argument is ignored; with one
            /// measure column this gives one value per year.
            /// </summary>
            public IContentCellFormatter GetContentFormatter(IPivotTableNode row, IPivotTableNode column, int rowIndex) =>
                new Content(new FormattedCell(new PelvazoCell(values[row.Caption], values[row.Caption].ToString()), NumberFormat.General));
        }

        private sealed class Header(string caption, int horizontalSpan, int verticalSpan) : IHeaderCellFormatter
        {
            public string Caption => caption;
            public int Indents => 0;
            public int HorizontalSpan => horizontalSpan;
            public int VerticalSpan => verticalSpan;
            public void FormatHeader(IPivotTableFormatter pivotTableFormatter, CellStyleBuilder styleBuilder) => Arial(styleBuilder);
        }

        private sealed class Content(IFormattedCell value) : IContentCellFormatter
        {
            public IFormattedCell Value => value;
            public bool IsSummaryCellStyled => false;
            public LocalizableString GetAnnotation() => null;
            public void FormatCell(IPivotTableFormatter pivotTableFormatter, CellStyleBuilder styleBuilder) => Arial(styleBuilder);
        }

        /// <summary>
        /// Only Caption, HierarchyName, HasMember and Children vary: IsLeaf follows Children,
        /// HasValue follows HasMember, and every other flag is false.
        /// </summary>
        private sealed class Node : IPivotTableNode
        {
            public IEnumerable<IPivotTableNode> Children { get; set; } = Enumerable.Empty<IPivotTableNode>();
            public PartialTupleTreeNodeInfo Value => null;
            public IPelvazoMember Member => null;
            public bool HasValue => HasMember;
            public bool HasMember { get; set; }
            public bool IsSpacer => false;
            public bool IsBlank => false;
            public bool IsLeaf => !Children.Any();
            public bool IsOnEdge => false;
            public bool IsAscendant => false;
            public bool IsAggregate => false;
            public bool IsSummary => false;
            public bool IsSummaryCellStyled => false;
            public bool IsUnderSummary => false;
            public bool IsMeasure => false;
            public string Caption { get; set; }
            public string HierarchyName { get; set; }
            public int Indents => 0;
            public int MemberLevel => 0;
        }
    }
}
