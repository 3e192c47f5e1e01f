/*
 * Builds a source-schema preview by reusing the shared preview factory to get the capped table and
 * the row-limit flag. It then wraps each source column, in its original order, in a view model.
 * The factory is registered as a single instance under its interface.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Models.Preview;

[SingleInstance(As = new[] { typeof(IPreviewWithSourceSchemaResultViewModelFactory) })]
public class PreviewWithSourceSchemaResultViewModelFactory : IPreviewWithSourceSchemaResultViewModelFactory
{
    private PreviewResultViewModelFactory _previewResultViewModelFactory;

    public PreviewWithSourceSchemaResultViewModelFactory(PreviewResultViewModelFactory previewResultViewModelFactory)
    {
        _previewResultViewModelFactory = previewResultViewModelFactory;
    }

    public PreviewWithSourceSchemaResultViewModel CreatePreviewResultViewModel(
        IColumnIdProvider columnIdProvider, 
        DataTableWithSourceColumns dataTable,
        int rowLimit)
    {
        var previewModel = _previewResultViewModelFactory.CreatePreviewResultViewModel(
            columnIdProvider,
            dataTable.DataTable,
            rowLimit);

        // Only the table and the flag are taken from the intermediate PreviewViewModel. Its
        // IsValid is not needed, because the new model always reports valid.
        return new PreviewWithSourceSchemaResultViewModel(
            previewModel.Table,
            sourceColumns: dataTable.SourceColumns
                .Select(c => new PreviewSourceColumnViewModel(c)).ToList(),
            previewModel.HasExceededRowLimit);
    }
}
