/*
 * Base warehouse state: a CleanSensitiveInfo step, settable last connection ActionResult, and
 * space-counting flag.
 */
using ObmeDor.Core.Actions;

namespace ObmeDor.UI.ModelServers
{
    public interface IWarehouseServerState
    {
        void CleanSensitiveInfo();
        ActionResult LastKnownConnectionStatus { get; set; }
        bool CountTotalSpaceByAllocatedSpace { get; }
    }
}
