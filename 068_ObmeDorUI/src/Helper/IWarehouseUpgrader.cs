/*
 * Declares an asynchronous warehouse upgrade that takes no cancellation token.
 */
using System.Threading.Tasks;

namespace ObmeDor.UI.Helper;

public interface IWarehouseUpgrader{
    Task<WarehouseUpgradeResult> UpgradeWarehouse();
}
