/*
 * Exposes one synchronous call, RunIfNecessary, that takes no arguments and returns nothing.
 */
namespace ObmeDor.UI.OData;

public interface ISnapshotTableCleanerRunner
{
    void RunIfNecessary();
}
