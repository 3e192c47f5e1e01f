/*
 * Exposes one cancellable asynchronous Run call with no result.
 */
namespace ObmeDor.UI.OData.MsSql;

public interface ISnapshotTableCleaner
{
    Task Run(CancellationToken cancellationToken);
}
