/*
 * Base cube server state: a storage engine, the last known connection status, and a method to
 * clear sensitive information.
 */
using ObmeDor.Core.Actions;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.ModelServers
{
    public interface ICubeServerState
    {
        void CleanSensitiveInfo();

        ActionResult LastKnownConnectionStatus { get; set; }

        StorageEngine StorageEngine { get; }
    }
}
