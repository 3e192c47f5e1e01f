/*
 * Returns, as a sequence, the configured data sources found for a given loader.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface
        IValidDataSourceDependenciesRetriever
    {
        IEnumerable<IConfiguredDataSource> GetDataSources(ILoader loader);
    }
}
