/*
 * Creates a pipeline typed to an IFromDataSourceQueryLoader for a configured data source and a
 * localizable name. Creation returns a Task and takes a CancellationToken, so callers must await
 * the result and can cancel it.
 */
using ObmeDor.Core.Source;
namespace ObmeDor.Core.DomainModel.Pipelines.Factories
{
    using GarmeFen.Core.Localization;
    using Loaders;
    using Source;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IFromSourceQueryPipelineFactory
    {
        Task<IPipeline<IFromDataSourceQueryLoader>> CreatePipeline(
            LocalizableString name,
            IConfiguredDataSource dataSource,
            CancellationToken cancellationToken);
    }
}
