/*
 * Exposes one awaitable Limit call for rate-limiting source reads; it takes only a cancellation
 * token.
 */
namespace ObmeDor.UI.DataSource;

public interface ISourceReadRateLimit
{
    Task Limit(CancellationToken cancellationToken);
}
