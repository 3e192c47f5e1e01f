/*
 * Builds an Excel workbook from a formatted pivot table snapshot and returns it as bytes. Data
 * writes a package into a memory stream through WriteTo, which adds an info sheet, an optional
 * title image and then every snapshot cell, offset by the table's start address. While cells are
 * written, merge spans and KPI status columns are only recorded in instance fields. They are
 * applied after all cells, the table border and column auto-fit, and then freeze panes and
 * sparklines are added before saving. Colors go through a dictionary of the most used cell colors,
 * built once per write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using OfficeOpenXml;
using OfficeOpenXml.ConditionalFormatting;
using OfficeOpenXml.Style;
using GarmeFen.Core;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Localization;
using Pelvazo.Text;
using Pelvazo.Time.Formatting;
using ExcelFormatProvider = GarmeFen.Presentation.PivotTables.ExcelFormatProvider;
using SparklineContent = GarmeFen.Presentation.PivotTables.SparklineContent;
using HyperlinkContent = GarmeFen.Presentation.PivotTables.HyperlinkContent;
using KpiStatusContent = GarmeFen.Presentation.PivotTables.KpiStatusContent;

namespace GarmeFen.Presentation.PivotTables
{
	public class OpenXmlFile : ExcelFile
	{
		private static class Constants
		{
			public const bool ShowGridLines = false;
			public static readonly Color SparklinesColor = Color.Blue;
		}

		/// <summary>
		/// The largest number of characters an Excel cell can hold.
		/// </summary>
		private const int MaxCellLength = 32767;

		private readonly FormattedPivotTableSnapshot _snapshot;
		private readonly Image _title;
		private readonly ExcelFormatProvider _excelFormatProvider;
		/// <summary>
		/// EPPlus addresses are 1-based (row, column). The table starts on row 2, column 1, leaving
		/// row 1 for the title image at row 1, column 1.
		/// </summary>
		private readonly ExcelCellAddress _pivotTableAddress = new ExcelCellAddress(1 + 1, 0 + 1);
		private readonly ExcelCellAddress _titleAddress = new ExcelCellAddress(0 + 1, 0 + 1);
		private readonly List<ExcelRange> _mergeRanges = new List<ExcelRange>();
		private readonly Dictionary<int, ExcelRange> _kpiStatusColumnRanges = new Dictionary<int, ExcelRange>();

		public OpenXmlFile(FormattedPivotTableSnapshot snapshot, Image title, ExcelFormatProvider excelFormatProvider)
		{
			_snapshot = snapshot;
			_title = title;
			_excelFormatProvider = excelFormatProvider;

			// Without a title image, the table moves up to row 1.
			if (_title is null)
			{
				_pivotTableAddress = _titleAddress;
			}
		}

		protected override string ResourceName => _snapshot.Name;

		public override byte[] Data
		{
			get
			{
				// Every read of Data builds a new package in a fresh stream.
				using var stream = new MemoryStream();
				WriteTo(stream);
				return stream.ToArray();
			}
		}

		private void WriteTo(Stream stream)
		{
			using var package = new ExcelPackage(stream);
			var worksheet = package.Workbook.AddWorksheet(_snapshot.Name);
			worksheet.View.ShowGridLines = Constants.ShowGridLines;
			AddSnapshotInfos(package.Workbook);
			var sparklines = new ExcelSparklines(package.Workbook)
			{
				Style =
				{
					SeriesColor = Constants.SparklinesColor
				}
			};

			if (_title is not null)
			{
				worksheet.AddImage(_titleAddress, "Title", _title);
			}

			var commonColors = GetMostCommonColors(_snapshot);

			// The snapshot indices are zero-based and are shifted by the start address. For
			// example, with a title, cell (0, 0) lands on row 2, column 1.
			_snapshot.Cells.ForEach((cell, i, j) =>
			{
				WriteCell(cell, commonColors, i + _pivotTableAddress.Row, j + _pivotTableAddress.Column, worksheet, sparklines);
			});

			SetTableBorder(commonColors, worksheet);
			AutoFitColumns(worksheet);
			// These steps run after all cells are written, because the KPI ranges grow and the
			// merge spans are collected cell by cell.
			_kpiStatusColumnRanges.Values.ForEach(SetKpiStatusStyle);
			_mergeRanges.ForEach(TryMergeRange);

			if (_snapshot.Settings.HasFreezePanes() && !_snapshot.Cells.IsEmpty)
			{
				// EPPlus freezes the rows above and the columns left of the given cell. With two
				// header rows and the table on row 2, the freeze is at row 4, so rows 1 to 3 stay
				// visible.
				worksheet.View.FreezePanes(_snapshot.Cells.RowHierarchyHeadersHeight + _pivotTableAddress.Row, _snapshot.Cells.RowHierarchyHeadersWidth + _pivotTableAddress.Column);
			}

			sparklines.AppendTo(worksheet);
			package.Save();
		}

		private static IDictionary<CellColor, Color> GetMostCommonColors(FormattedPivotTableSnapshot snapshot)
		{
			// Takes six colors from each non-null cell, counts how often each occurs, keeps at
			// most the 1000 most used and converts each of them once. GetColor then looks up the
			// converted value instead of converting it again.
			return snapshot.Cells.SelectMany(row => row.NotNull().SelectMany(c => new[]
			{
				c.Style.BackgroundColor,
				c.Style.ForeColor,
				c.Style.Borders.Top.Color,
				c.Style.Borders.Bottom.Color,
				c.Style.Borders.Left.Color,
				c.Style.Borders.Right.Color
			}))
				.GroupBy(c => c, (color, usage) => (color, uses: usage.Count()))
				.OrderByDescending(c => c.uses)
				.Take(1000)
				.ToDictionary(c => c.color, c => c.color.ToColor());
		}

		private void AddSnapshotInfos(ExcelWorkbook workbook)
		{
			var infoSheet = new ExcelInfoSheet(workbook);
			// Cuts the text so that it plus the ellipsis fits within the cell limit.
			infoSheet.AddInfo(PivotTablePresentationText.Label_CurrentMembers, _snapshot.CurrentMembers.TruncateAndAppendTail(MaxCellLength - "…".Length, "…"));
			infoSheet.AddInfo(PivotTablePresentationText.Label_ExecutedOn, _snapshot.ExecutedOn.LocalTimeString("f", GarmeFen.Core.Cultures.CurrentCultures.Formatting));
			infoSheet.AddMessages(_snapshot.Messages);
			infoSheet.AutoFitColumns();
		}

		private void SetTableBorder(IDictionary<CellColor, Color> commonColors, ExcelWorksheet worksheet)
		{
			if (_snapshot.Cells.IsEmpty)
				return;

			var row = _pivotTableAddress.Row;
			var column = _pivotTableAddress.Column;
			// Draws the outline around the whole table. A 5-row, 3-column table at (2, 1) covers
			// rows 2 to 6 and columns 1 to 3.
			SetTableBorders(worksheet.Cells[row, column, row + _snapshot.Cells.Height - 1, column + _snapshot.Cells.Width - 1].Style.Border, _snapshot.TableBorder, commonColors);
		}

		private void AutoFitColumns(ExcelWorksheet worksheet)
		{
			if (_snapshot.Cells.IsEmpty)
				return;

			worksheet.AutoFitColumns(_snapshot.Cells.Width);
		}

		private void WriteCell(FormattedPivotTableCell cell, IDictionary<CellColor, Color> commonColors, int rowId, int columnId, ExcelWorksheet worksheet, ExcelSparklines sparklines)
		{
			// Null cells and cells whose content text is empty get no value, style or border.
			if (cell is null || !cell.Content.ToString().IsNotEmpty())
				return;

			var excelCell = worksheet.Cells[rowId, columnId];

			WriteCellContent(excelCell, cell.Content);

			WriteCellStyle(excelCell, cell.Style, commonColors);

			if (cell.Content is HyperlinkContent hyperlink)
			{
				excelCell.Hyperlink = new ExcelHyperLink(hyperlink.Uri.AbsoluteUri, UriKind.Absolute);
				// The link's formatted text replaces whatever WriteCellContent wrote.
				excelCell.Value = hyperlink.FormattedValue.NullIfEmpty();
				excelCell.Style.Font.UnderLine = true;
				excelCell.Style.Font.Color.SetColor(Color.Blue);
			}

			if (cell.Content is KpiStatusContent)
			{
				ExtendKpiColumn(columnId, new ExcelCellAddress(excelCell.Address), worksheet);
			}

			if (cell.Content is SparklineContent sparklineContent)
			{
				sparklines.AddSparkline(rowId, columnId, sparklineContent.Data.ToList());
			}

			// Indents are applied only when expanded headers are excluded and the cell is not
			// centered.
			if (_snapshot.Settings.ExcludeExpandedHeaders() && excelCell.Style.HorizontalAlignment != ExcelHorizontalAlignment.Center)
			{
				excelCell.Style.Indent = cell.Indents;
			}

			if (!cell.Annotation.IsNullOrEmpty())
			{
				excelCell.AppendComment(cell.Annotation);
			}

			// For a spanning cell, the borders cover the whole span, and the merge is deferred to
			// TryMergeRange after all cells are written.
			if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
			{
				var range = worksheet.Cells[rowId, columnId, rowId + (cell.RowSpan - 1), columnId + (cell.ColumnSpan - 1)];
				_mergeRanges.Add(range);
				SetBorders(range.Style.Border, cell.Style.Borders, commonColors);
				return;
			}

			SetBorders(excelCell.Style.Border, cell.Style.Borders, commonColors);
		}

		private void WriteCellContent(ExcelRange excelCell, ICellContent content)
		{
			var format = _excelFormatProvider.GetFormat(content);

			// When the provider returns a number format, the raw value is written so Excel keeps
			// it typed. Otherwise the formatted text is written, with empty text stored as null.
			if (format.IsNotEmpty())
			{
				excelCell.Value = content.Value;
				excelCell.Style.Numberformat.Format = format;
			}
			else
			{
				excelCell.Value = content.FormattedValue.NullIfEmpty();
			}
		}

		private static void WriteCellStyle(ExcelRange excelCell, CellStyle style, IDictionary<CellColor, Color> commonColors)
		{
			excelCell.Style.HorizontalAlignment = style.HorizontalAlignment.ToExcelAlignment();
			excelCell.Style.VerticalAlignment = style.VerticalAlignment.ToExcelAlignment();
			excelCell.Style.Font.Name = style.Font.FamilyName;
			excelCell.Style.Font.Size = (float)style.Font.Size;
			excelCell.Style.Font.Color.SetColor(GetColor(style.ForeColor, commonColors));
			excelCell.Style.Font.Bold = style.Font.Weight.Equals(CellFontWeight.Bold);
			excelCell.Style.Font.Italic = style.Font.Style.Equals(CellFontStyle.Italic);
			excelCell.Style.Font.Strike = style.Font.Decoration.Equals(CellFontDecoration.Strikeout);
			excelCell.Style.Font.UnderLineType = style.Font.Decoration.ToExcelUnderLineType();
			// The fill pattern is set to solid before the background color, so the color is drawn.
			excelCell.Style.Fill.PatternType = ExcelFillStyle.Solid;
			excelCell.Style.Fill.BackgroundColor.SetColor(GetColor(style.BackgroundColor, commonColors));
		}

		private void ExtendKpiColumn(int columnId, ExcelCellAddress value, ExcelWorksheet worksheet)
		{
			// The first KPI cell in a column starts a range and later cells in that column extend
			// it, so each column keeps one range.
			_kpiStatusColumnRanges[columnId] = _kpiStatusColumnRanges.TryGetValue(columnId, out var set) ? set.ExtendTo(value) : worksheet.Cells[value.Address];
		}

		private static void SetKpiStatusStyle(ExcelRange excelCell)
		{
			excelCell.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
			excelCell.Style.VerticalAlignment = ExcelVerticalAlignment.Center;
			// Traffic-light icons: values of 1 or more get the third icon, values of 0 up to 1 get
			// the second, and negative values get the first. The numbers themselves are hidden.
			var updownSet = excelCell.ConditionalFormatting.AddThreeIconSet(eExcelconditionalFormatting3IconsSetType.TrafficLights1);
			updownSet.Icon2.Type = eExcelConditionalFormattingValueObjectType.Num;
			updownSet.Icon2.Formula = ">=";
			updownSet.Icon2.Value = 0;
			updownSet.Icon3.Type = eExcelConditionalFormattingValueObjectType.Num;
			updownSet.Icon3.Formula = ">=";
			updownSet.Icon3.Value = 1;
			updownSet.ShowValue = false;
		}

		private static void TryMergeRange(ExcelRange range)
		{
			try
			{
				// A failed merge, such as an overlap with a range already merged, is ignored
				// unless a debugger is attached, in which case it is rethrown with the range
				// address.
				range.Merge = true;
			}
			catch (Exception ex)
			{
				if (System.Diagnostics.Debugger.IsAttached)
					throw new NotSupportedException($"Cell in range '{range.Address}' already merged!", ex);
			}
		}

		private static void SetTableBorders([NotNull] Border items, CellBorder border, IDictionary<CellColor, Color> commonColors)
		{
			// A border style of None leaves the existing borders untouched.
			if (border.Style == BorderStyle.None)
				return;

			items.BorderAround(border.ToExcelBorderStyle(), GetColor(border.Color, commonColors));
		}

		private static void SetBorders([NotNull] Border items, CellBorderSet borders, IDictionary<CellColor, Color> commonColors)
		{
			SetBorder(items.Left, borders.Left, commonColors);
			SetBorder(items.Right, borders.Right, commonColors);
			SetBorder(items.Top, borders.Top, commonColors);
			SetBorder(items.Bottom, borders.Bottom, commonColors);
		}

		private static void SetBorder(ExcelBorderItem item, CellBorder border, IDictionary<CellColor, Color> commonColors)
		{
			// As with the table border, a None side keeps whatever style the cell already has.
			if (border.Style == BorderStyle.None)
				return;

			item.Style = border.ToExcelBorderStyle();
			item.Color.SetColor(GetColor(border.Color, commonColors));
		}

		private static Color GetColor(CellColor cellColor, IDictionary<CellColor, Color> commonColors)
		{
			// Colors missing from the common set are converted again on each call.
			return commonColors.TryGetValue(cellColor, out var value) ? value : cellColor.ToColor();
		}
	}
}
