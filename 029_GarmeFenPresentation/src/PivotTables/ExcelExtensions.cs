using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using DocumentFormat.OpenXml;
using GarmeFen.Resources.Themes;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using X14 = DocumentFormat.OpenXml.Office2010.Excel;

namespace GarmeFen.Presentation.PivotTables;

/// <summary>
/// The small conversions the Excel export (OpenXmlFile, ExcelSparklines, ExcelInfoSheet) writes cells with:
/// alignments, colours, notes and column widths (written from their callers).
/// </summary>
internal static class ExcelExtensions
{
    public static ExcelHorizontalAlignment ToExcelAlignment(this CellHorizontalAlignment alignment) => alignment switch
    {
        CellHorizontalAlignment.Left => ExcelHorizontalAlignment.Left,
        CellHorizontalAlignment.Center => ExcelHorizontalAlignment.Center,
        CellHorizontalAlignment.Right => ExcelHorizontalAlignment.Right,
        _ => ExcelHorizontalAlignment.General,
    };

    public static ExcelVerticalAlignment ToExcelAlignment(this CellVerticalAlignment alignment) => alignment switch
    {
        CellVerticalAlignment.Top => ExcelVerticalAlignment.Top,
        CellVerticalAlignment.Middle => ExcelVerticalAlignment.Center,
        _ => ExcelVerticalAlignment.Bottom,
    };

    /// <summary>A sparkline colour element (series, axis, markers) holding the colour as ARGB hex.</summary>
    public static T ToExcelColor<T>(this Color color) where T : X14.ColorType, new() =>
        new T { Rgb = HexBinaryValue.FromString($"{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}") };

    /// <summary>Adds the text as the cell's note, after the note it already has.</summary>
    public static void AppendComment(this ExcelRange cell, string text)
    {
        if (cell.Comment == null)
            cell.AddComment(text, string.Empty);
        else
            cell.Comment.Text += "\n" + text;
    }

    /// <summary>Fits the widths of the first columnCount columns to the text in them.</summary>
    public static void AutoFitColumns(this ExcelWorksheet worksheet, int columnCount)
    {
        if (worksheet.Dimension == null || columnCount < 1) return;
        worksheet.Cells[1, 1, worksheet.Dimension.End.Row, columnCount].AutoFitColumns();
    }

    public static ExcelUnderLineType ToExcelUnderLineType(this CellFontDecoration decoration) =>
        decoration == CellFontDecoration.Underline ? ExcelUnderLineType.Single : ExcelUnderLineType.None;

    /// <summary>A border's line in Excel's terms: none, double, or a plain line as thick as the border's width.</summary>
    public static ExcelBorderStyle ToExcelBorderStyle(this CellBorder border)
    {
        if (border.Style == BorderStyle.None || border.Width <= 0) return ExcelBorderStyle.None;
        if (border.Style == BorderStyle.Double) return ExcelBorderStyle.Double;
        return border.Width >= 3 ? ExcelBorderStyle.Thick : border.Width == 2 ? ExcelBorderStyle.Medium : ExcelBorderStyle.Thin;
    }

    /// <summary>The smallest range of the sheet holding both the range and the cell.</summary>
    public static ExcelRange ExtendTo(this ExcelRange range, ExcelCellAddress cell) =>
        range.Worksheet.Cells[Math.Min(range.Start.Row, cell.Row), Math.Min(range.Start.Column, cell.Column),
                              Math.Max(range.End.Row, cell.Row), Math.Max(range.End.Column, cell.Column)];

    /// <summary>A new sheet named after the table, as far as Excel allows (31 characters, none of : \ / ? * [ ]).</summary>
    public static ExcelWorksheet AddWorksheet(this ExcelWorkbook workbook, string name)
    {
        var sheetName = new string((name ?? string.Empty).Where(c => ":\\/?*[]".IndexOf(c) < 0).ToArray()).Trim();
        if (sheetName.Length > 31) sheetName = sheetName.Substring(0, 31);
        return workbook.Worksheets.Add(sheetName.Length == 0 ? "Sheet1" : sheetName);
    }

    public static IEnumerable<X14.Sparkline> ToSparklines(this IEnumerable<ExcelSparkline> sparklines) =>
        sparklines.Select(s => s.ToSparklines());

    /// <summary>Appends an Open XML element (e.g. a worksheet's extension list) to the sheet's XML.</summary>
    public static XmlNode AppendChild(this XmlNode node, OpenXmlElement element)
    {
        var fragment = new XmlDocument();
        fragment.LoadXml(element.OuterXml);
        var document = node as XmlDocument ?? node.OwnerDocument;
        return node.AppendChild(document.ImportNode(fragment.DocumentElement, true));
    }

    /// <summary>Places the picture with its top left corner in the cell.</summary>
    public static void AddImage(this ExcelWorksheet worksheet, ExcelCellAddress cell, string name, Image image) =>
        worksheet.Drawings.AddPicture(name, image).SetPosition(cell.Row - 1, 0, cell.Column - 1, 0);
}
