using ObmeDor.Core.DomainModel.Source;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Update the source schema of an IFromDataSourceTableLoader.
/// </summary>
public interface IFromDataSourceTableLoaderSourceSchemaRefresher
{
    /// <summary>
    /// Reloads the loader's source schema from its data source.
    /// </summary>
    Task RefreshSourceSchema(
        IFromDataSourceTableLoader loader,
        CancellationToken cancellationToken);
}
