using System.Collections.Generic;
using OfficeOpenXml;

namespace GarmeFen.Presentation.PivotTables;

/// <summary>
/// The export's information sheet (written from OpenXmlFile.AddSnapshotInfos): one row per fact, its label in
/// the first column and its value in the second, then the snapshot's messages (short text, full text).
/// </summary>
internal class ExcelInfoSheet
{
    internal const string SheetName = "Info";

    private readonly ExcelWorksheet _worksheet;
    private int _row;

    public ExcelInfoSheet(ExcelWorkbook workbook)
    {
        _worksheet = workbook.Worksheets[SheetName] ?? workbook.Worksheets.Add(SheetName);
    }

    public void AddInfo(string label, string value) => AddRow(label, value);

    public void AddMessages(IEnumerable<FormattedMessage> messages)
    {
        foreach (var message in messages)
            AddRow(message.ShortDescription, message.Description);
    }

    public void AutoFitColumns() => _worksheet.AutoFitColumns(2);

    private void AddRow(string label, string value)
    {
        _row++;
        _worksheet.Cells[_row, 1].Value = label;
        _worksheet.Cells[_row, 2].Value = value;
    }
}
