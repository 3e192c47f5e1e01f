/*
 * Cube server state for a model with no cube server: there is nothing to clean, the last
 * connection status can be set, and the storage engine is tabular.
 */
using ObmeDor.Core.Actions;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.ModelServers
{
    internal class NullCubeServerState : INullCubeServerState
    {
        public void CleanSensitiveInfo() { }
        public ActionResult LastKnownConnectionStatus { get; set; }
        public StorageEngine StorageEngine => StorageEngine.Tabular;
    }
}
