/*
 * Collects sparklines for worksheet cells and writes them into the worksheet XML as one Office
 * 2010 extension. AddSparkline stores each series in a row of a very hidden helper sheet and
 * points that cell's sparkline at the row, and repeated calls for the same cell overwrite its row.
 * All sparklines share the single ExcelSparklineStyle, whose ManualMin is lowered to the smallest
 * value added so far. AppendTo reads the sparklines and style as they are when it runs, so
 * anything added afterwards is not written by that call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2010.Excel;
using OfficeOpenXml;
using Pelvazo.Collections;
using Pelvazo.Text;
using Color = System.Drawing.Color;
using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;

namespace GarmeFen.Presentation.PivotTables
{
    public class ExcelSparklines
    {
        public ExcelSparklineStyle Style { get; } = new ExcelSparklineStyle();
        /// <summary>
        /// Serves both as the extension Uri and, in "N" format and upper case, as the name of the
        /// hidden data sheet.
        /// </summary>
        private const string ExtGuid = "05C60535-1F16-4fd2-B633-F4F36F0B64E0";
        private readonly ExcelWorksheet _sparklineWorksheet;
        private readonly Dictionary<ExcelCellAddress, ExcelSparkline> _sparklines = new();
        /// <summary>
        /// The last helper-sheet row handed out; it starts at 0, so the first sparkline's data goes
        /// into row 1.
        /// </summary>
        private int _lastDataRow;

        public ExcelSparklines(ExcelWorkbook workbook)
        {
            string sparklineWorksheetName = Guid.Parse(ExtGuid).ToString("N").ToUpperInvariant();
            _sparklineWorksheet = workbook.Worksheets.Add(sparklineWorksheetName);
            // VeryHidden keeps the data sheet out of Excel's Unhide list while sparkline ranges
            // can still refer to it.
            _sparklineWorksheet.Hidden = eWorkSheetHidden.VeryHidden;
        }

        private IEnumerable<ExcelSparkline> Sparklines => _sparklines.Values;

        public void AppendTo(ExcelWorksheet worksheet)
        {
            // With no sparklines, the worksheet XML is left unchanged.
            if (_sparklines.None())
            {
                return;
            }
            var extensionList = new Spreadsheet.ExtensionList();
            var extension = (Spreadsheet.Extension)extensionList.AppendChild(new Spreadsheet.Extension
            {
                Uri = ExtGuid.SurroundWith(SurroundType.Pair)
            });
            var sparklineGroups = (SparklineGroups)extension.AppendChild(new SparklineGroups());
            // A single group holds every sparkline, so all of them get the same style, including
            // the shared ManualMin.
            var sparklineGroup = (SparklineGroup)sparklineGroups.AppendChild(Style.ToSparklineGroup());
            var sparklines = (DocumentFormat.OpenXml.Office2010.Excel.Sparklines)sparklineGroup.AppendChild(new DocumentFormat.OpenXml.Office2010.Excel.Sparklines());
            sparklines.Append(Sparklines.ToSparklines());

            // The extension list is appended as a child of the worksheet's root element; with no
            // root, nothing is written.
            var extLstElement = worksheet.WorksheetXml.DocumentElement;

            if (extLstElement == null)
            {
                return;
            }

            // The OpenXml elements are serialized to text and parsed into the EPPlus worksheet's
            // XmlDocument, which connects the two libraries' object models.
            var extensionFragment = worksheet.WorksheetXml.CreateDocumentFragment();
            extensionFragment.InnerXml = extensionList.OuterXml;
            extLstElement.AppendChild(extensionFragment);
        }

        public void AddSparkline(int row, int column, IReadOnlyList<double?> data)
        {
            var cellAddress = new ExcelCellAddress(row, column);
            var sparkline = _sparklines.GetOrCreateNew(cellAddress, () => new ExcelSparkline(cellAddress));
            // Min ignores nulls and returns null when every value is null, which counts as 0 here.
            // ManualMin only ever decreases: a series [3, -4, null] moves it from 0 to -4.
            Style.ManualMin = Math.Min(data.Min().GetValueOrDefault(), Style.ManualMin);
            UpdateDataRange(sparkline, data);
        }

        private void UpdateDataRange(ExcelSparkline sparkline, IEnumerable<double?> data)
        {
            int nextDataRow = GetNextDataRow(sparkline);
            var dataRow = data.ToArray();
            // The range covers columns 1 to the series length in one row, so five values fill
            // columns A to E of that row.
            sparkline.DataRange = _sparklineWorksheet.Cells[nextDataRow, 1, nextDataRow, dataRow.Length];
            sparkline.DataRange.LoadFromArrays(dataRow.Cast<object>().ToArray().ToEnumerable());
        }

        private int GetNextDataRow(ExcelSparkline sparkline)
        {
            // A cell that already has a range has it cleared and reuses its row, so adding a
            // sparkline again overwrites the data instead of taking a new row.
            if (sparkline.DataRange != null)
            {
                sparkline.DataRange.Clear();
                return sparkline.DataRange.Start.Row;
            }
            return ++_lastDataRow;
        }
    }

    public class ExcelSparklineStyle
    {
        private DisplayBlanksAsValues DisplayEmptyCellsAs { get; }
        private SparklineAxisMinMaxValues MinAxisType { get; }
        public double ManualMin { get; set; }
        private SparklineAxisMinMaxValues MaxAxisType { get; }
        private bool DisplayHidden { get; }
        public Color SeriesColor { get; set; }
        private Color NegativeColor { get; }
        private Color AxisColor { get; }
        private Color MarkersColor { get; }
        private Color FirstColor { get; }
        private Color LastColor { get; }
        private Color HighColor { get; }
        private Color LowColor { get; }

        /// <summary>
        /// Only SeriesColor and ManualMin can be changed after construction; the negative, axis and
        /// marker colors are fixed to black.
        /// </summary>
        public ExcelSparklineStyle(DisplayBlanksAsValues displayEmptyCellsAs,
                                   Color seriesColor,
                                   bool displayHidden,
                                   SparklineAxisMinMaxValues minAxisType,
                                   double manualMin,
                                   SparklineAxisMinMaxValues maxAxisType)
        {
            DisplayEmptyCellsAs = displayEmptyCellsAs;
            MinAxisType = minAxisType;
            ManualMin = manualMin;
            MaxAxisType = maxAxisType;
            DisplayHidden = displayHidden;
            SeriesColor = seriesColor;
            NegativeColor = Color.Black;
            AxisColor = Color.Black;
            MarkersColor = Color.Black;
            FirstColor = Color.Black;
            LastColor = Color.Black;
            HighColor = Color.Black;
            LowColor = Color.Black;
        }

        /// <summary>
        /// Defaults: empty cells are shown as gaps, the series is black, hidden cells are not
        /// plotted, the minimum axis is custom starting at ManualMin 0, and the maximum axis is set
        /// per sparkline.
        /// </summary>
        public ExcelSparklineStyle()
            : this(DisplayBlanksAsValues.Gap, Color.Black, false, SparklineAxisMinMaxValues.Custom, 0, SparklineAxisMinMaxValues.Individual)
        {
        }

        public SparklineGroup ToSparklineGroup()
        {
            // Copies each property into an OpenXml SparklineGroup, converting each color with
            // ToExcelColor into its matching color element type.
            return new SparklineGroup
            {
                DisplayEmptyCellsAs = DisplayEmptyCellsAs,
                MinAxisType = MinAxisType,
                ManualMin = ManualMin,
                MaxAxisType = MaxAxisType,
                DisplayHidden = DisplayHidden,
                SeriesColor = SeriesColor.ToExcelColor<SeriesColor>(),
                NegativeColor = NegativeColor.ToExcelColor<NegativeColor>(),
                AxisColor = AxisColor.ToExcelColor<AxisColor>(),
                MarkersColor = MarkersColor.ToExcelColor<MarkersColor>(),
                FirstMarkerColor = FirstColor.ToExcelColor<FirstMarkerColor>(),
                LastMarkerColor = LastColor.ToExcelColor<LastMarkerColor>(),
                HighMarkerColor = HighColor.ToExcelColor<HighMarkerColor>(),
                LowMarkerColor = LowColor.ToExcelColor<LowMarkerColor>(),
            };
        }
    }
}
