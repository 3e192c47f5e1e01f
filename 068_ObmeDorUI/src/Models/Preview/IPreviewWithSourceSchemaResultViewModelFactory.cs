/*
 * Wraps a data table with source columns into a preview view model, using a column id provider and
 * a row limit.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Models.Preview
{
    public interface IPreviewWithSourceSchemaResultViewModelFactory
    {
        PreviewWithSourceSchemaResultViewModel CreatePreviewResultViewModel(IColumnIdProvider columnIdProvider, DataTableWithSourceColumns dataTable, int rowLimit);
    }
}
