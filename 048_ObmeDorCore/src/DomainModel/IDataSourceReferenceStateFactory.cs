/*
 * Counterpart of the reference factory: it creates reference state from a configured data source.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel
{
    public interface IDataSourceReferenceStateFactory
    {
        IDataSourceReferenceState CreateReferenceState(IConfiguredDataSource dataSource);
    }
}
