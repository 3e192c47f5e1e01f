/*
 * Record with value equality holding start, end and deletes-captured-to warehouse timestamps.
 */
using ObmeDor.Core.Warehouse;


namespace ObmeDor.Core.IncrementalLoad;

public record MaterializedRange(
    WarehouseTimeStamp Start,
    WarehouseTimeStamp End,
    WarehouseTimeStamp DeletesCapturedTo) : IMaterializedRange;
