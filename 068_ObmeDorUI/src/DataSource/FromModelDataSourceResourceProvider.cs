using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The data source of a model view: the model's primary data source, loaded through the scope's
/// repository; null while the model has none.
/// </summary>
public class FromModelDataSourceResourceProvider : IDataSourceResourceProvider
{
    private readonly ModelResource modelResource;
    private readonly IRepository repository;

    public FromModelDataSourceResourceProvider(ModelResource modelResource, IRepository repository)
    {
        this.modelResource = modelResource;
        this.repository = repository;
    }

    public DataSourceResource DataSourceResource
        => modelResource.PrimaryDataSource is { } primaryDataSource
            ? repository.LoadResource<DataSourceResource>(primaryDataSource.Id)
            : null;
}
