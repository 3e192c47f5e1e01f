/*
 * Five states numbered by position, with Unprocessed at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SPipelineState
    {
        Unprocessed,
        SourceMaterialized,
        ErrorMaterializingSource,
        WarehouseUpdated,
        ErrorUpdatingWarehouse
    }
}
