/*
 * Turns an IDataSourceResource into an IConfiguredDataSource, with an additional data sources
 * provider passed alongside it.
 */
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public interface IDataSourceHydrater
    {
        IConfiguredDataSource Hydrate(IDataSourceResource resource, IAdditionalDataSourcesProvider additionalDataSourcesProvider);
    }
}
