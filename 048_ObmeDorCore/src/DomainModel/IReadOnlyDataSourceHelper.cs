/*
 * Reports whether a configured data source is, or previously was, read-only.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel
{
    public interface IReadOnlyDataSourceHelper
    {
        bool IsOrWasReadOnly(IConfiguredDataSource configuredDataSource);
    }
}
