/*
 * Five statuses numbered by position, with Valid at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SCalculationStatusType
    {
        Valid,
        Untested,
        WarehouseError,
        DependencyError,
        UnknownError
    }
}
