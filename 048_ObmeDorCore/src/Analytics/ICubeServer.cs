/*
 * Facade over a cube server. It exposes capabilities, storage engine, plugin rule set and last
 * known connection status, plus a factory for per-database-owner version providers.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.Analytics;

public interface ICubeServer
{
  ICubeCapabilities Capabilities { get; }
  ICubeVersionProvider CreateCubeVersionProvider(IReadOnlyDatabaseOwner databaseOwner);
  StorageEngine StorageEngine { get; }
  /// <summary>
  /// Read together with LastKnownConnectionStatus, which is held as an action result rather than a
  /// bool.
  /// </summary>
  bool IsConnectionStatusFresh { get; }
  ActionResult LastKnownConnectionStatus { get; }
  IPluginRuleSet RuleSet { get; }
}
