
/*
 * Exposes a WarehouseStatus through a get-only property that takes no input.
 */
namespace ObmeDor.Core.DomainModel.Validation.Model
{
    public interface IWarehouseStatusChecker
    {
        WarehouseStatus WarehouseStatus { get; }
    }
}
