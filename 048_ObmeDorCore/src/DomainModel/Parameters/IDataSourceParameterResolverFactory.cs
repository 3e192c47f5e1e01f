/*
 * Creates an IParameterResolver bound to one configured data source that is passed in.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Parameters;

public interface IDataSourceParameterResolverFactory
{
    IParameterResolver Create(IConfiguredDataSource dataSource);
}
