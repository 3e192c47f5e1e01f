/*
 * Fetches a string value by value factory id, asynchronously.
 */
namespace ObmeDor.UI.DataSource.Proxy;

public interface IExceptionDeserializingCacheValueFactory
{
    Task<string> GetValue(Guid valueFactoryId, CancellationToken cancellationToken);
}
