/*
 * Creates the data source loader input schema refresh job and takes no arguments.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IRefreshFromDataSourceLoaderInputSchemaJobFactory
    {
        RefreshFromDataSourceLoaderInputSchemaJob Create();
    }
}
