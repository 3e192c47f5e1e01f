/*
 * Builds a data source reference proxy from a stored reference state.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel
{
    public interface IDataSourceReferenceFactory
    {
        IDataSourceReference CreateDataSourceProxy(IDataSourceReferenceState dataSourceReferenceState);
    }
}
