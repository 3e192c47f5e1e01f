/*
 * Declares keyed execution of a cancellable async function returning T.
 */
namespace ObmeDor.UI.NuGet;

public interface IKeyedCircuitBreaker
{
    Task<T> ExecuteAsync<T>(string key, Func<CancellationToken, Task<T>> func, CancellationToken cancellationToken);
}
