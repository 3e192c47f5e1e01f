/*
 * Declares an asynchronous, cancellable warehouse initialization that returns its result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.UI.Helper;

public interface IWarehouseInitializer {
    Task<IWarehouseInitializationResult> InitializeWarehouse(CancellationToken cancellationToken);
}
