/*
 * Creates a cube command executor for a database owner and reports the storage engine.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.CubeClient;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Analytics;

public interface ICubeConnectionProvider
{
  ICubeCommandExecutor CreateCommandExecutor(IReadOnlyDatabaseOwner databaseOwner);
  StorageEngine StorageEngine { get; }
}
