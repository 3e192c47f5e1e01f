/*
 * Points to a configured data source and exposes its Name, a validity flag and Resolve to obtain
 * it.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Source;

public interface IDataSourceReference : IDomainObjectReference
{
    IConfiguredDataSource Resolve();
    bool IsValid { get; }
    string Name { get; }
}
