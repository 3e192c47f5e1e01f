/*
 * Creates a DataSourceSchemaViewModel; the method takes no arguments.
 */
namespace ObmeDor.UI.Models.DataSource
{
    public interface ISourceTableViewModelFactory
    {
        DataSourceSchemaViewModel CreateDataSourceSchemaViewModel();
    }
}
