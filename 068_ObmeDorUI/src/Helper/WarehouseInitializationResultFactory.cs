using ObmeDor.UI.Helper.Warehouse;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Builds the result of a finished initialize job (IWarehouseInitializationResultFactory had no class;
/// WarehouseInitializer calls it): WarehouseInitializationResult reads the job's create and structure-script steps.
/// </summary>
public class WarehouseInitializationResultFactory : IWarehouseInitializationResultFactory
{
    public IWarehouseInitializationResult CreateResult(IInitializeWarehouseJob job)
    {
        return new WarehouseInitializationResult(job);
    }
}
