/*
 * Formats a data table into a preview table capped at a row limit and reports whether the cap was
 * reached.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Models.Preview;

[SingleInstance]
public class PreviewResultViewModelFactory
{
    private RowFormatter _rowFormatter;

    public PreviewResultViewModelFactory(RowFormatter rowFormatter)
    {
        _rowFormatter = rowFormatter;
    }

    public PreviewViewModel CreatePreviewResultViewModel(
        IColumnIdProvider columnIdProvider, IDataTable dataTable, int rowLimit)
    {
        // Keeps one row beyond rowLimit so that overflow can be detected. With rowLimit 250 and
        // 1000 rows, 251 are kept, 251 > 250 sets the flag, and only the first 250 are returned.
        // With 100 rows the flag stays false. Column types are converted to modeller types for the
        // formatter.
        var rows = _rowFormatter.CreateFormattedRows(
                dataTable.Rows,
                dataTable.Schema.Columns.Select(c => c.DataType.ToModellerType()).ToList())
            .Take(rowLimit + 1)
            .ToList();
            
        var columnIds = dataTable.Schema.Columns.Select(c => columnIdProvider.GetColumnId(c).Value).ToList();

        bool hasExceededRowLimit = rows.Count > rowLimit;

        return new PreviewViewModel(
            columnIds, 
            rows.Take(rowLimit).ToList(), 
            hasExceededRowLimit);
    }
}
