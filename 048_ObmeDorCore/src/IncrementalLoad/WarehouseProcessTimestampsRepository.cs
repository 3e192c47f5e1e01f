/*
 * Stores, for each warehouse table, which load type last ran and when, through the generic
 * TableStateRepository under the WarehouseProcessTimestamps table id. The factory builds a
 * repository around a given command executor. The schema class adds a nullable UTC time column and
 * a binary-collated load-type column to the schema that TableStateRepositorySchema generates.
 * Incremental loads are saved as their type name plus the time, and a full load as FullLoad with
 * no time. A private action class turns rows into records and records into column values for the
 * generic repository.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using Pelvazo.Utilities;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ValueType = ObmeDor.SqlGraph.QLiteral;

namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// Registered once as the factory interface, yet each Create call gives a new repository bound to
/// the executor passed in.
/// </summary>
[SingleInstance(As = [typeof(IWarehouseProcessTimestampsRepositoryFactory)])]
public class WarehouseProcessTimestampsRepositoryFactory : IWarehouseProcessTimestampsRepositoryFactory
{
    public IWarehouseProcessTimestampsRepository Create(IWarehouseCommandExecutor executor)
    =>
        new WarehouseProcessTimestampsRepository(executor);

}

public static class WarehouseProcessTimestampsRepositorySchema
{
    public static readonly PelvazoTableId TableId = new("WarehouseProcessTimestamps");

    public static readonly string LastProcessTimeColumn =
        "LastProcessTime";

    public static readonly string IncrementalLoadTypeColumn =
        "IncrementalLoadType";

    /// <summary>
    /// Only these two columns are declared here; GenerateTableSchema builds the full table schema
    /// around them. The time is nullable because a full load stores none.
    /// </summary>
    public static readonly WarehouseTableSchema TableSchema =
        TableStateRepositorySchema.GenerateTableSchema(
        [
            new WarehouseTableColumn(
                LastProcessTimeColumn, 
                SqlDateTimeDataType.Utc, 
                isNullable: true
            ),
            new WarehouseTableColumn(
                IncrementalLoadTypeColumn, 
                TableStateRepositorySchema.PropertyValueFormattingDataType, 
                false, 
                false, null,
                Collation.BinarySort
            )
        ]);
}

public class WarehouseProcessTimestampsRepository
(
    IWarehouseCommandExecutor executor
) : IWarehouseProcessTimestampsRepository
{
    /// <summary>
    /// These strings are the stored form of each load type in the load type column.
    /// </summary>
    public const string AddAndUpdateIncrementalLoadType = "AddAndUpdate";
    public const string AddOnlyIncrementalLoadType = "AddOnly";
    public const string FullLoadIncrementalLoadType = "FullLoad";
    /// <summary>
    /// Built from the executor captured by the primary constructor, so this repository writes
    /// through the executor the factory received.
    /// </summary>
    private readonly TableStateRepository<WarehouseProcessTimestamp> _repository =
        new(
            WarehouseProcessTimestampsRepositorySchema.TableId,
            WarehouseProcessTimestampsRepositorySchema.TableSchema,
            new WarehouseProcessTimestampActions(),
            executor
        );

    /// <summary>
    /// Keys the record by the pipeline's warehouse table id. An IncrementalLoadType other than
    /// AddAndUpdate or Add throws inside FromIncremental, before Set is called, so nothing is
    /// written.
    /// </summary>
    public void SetIncrementalTimestamp(
        IPipeline pipeline,
        IncrementalLoadType incrementalLoadType, 
        WarehouseTimeStamp timestamp)
    =>
        _repository.Set(
            pipeline.WarehouseTableId,
            WarehouseProcessTimestamp.FromIncremental(
                incrementalLoadType, timestamp));

    /// <summary>
    /// Records a full load with a null time, which reads back as a null Timestamp.
    /// </summary>
    public void SetFullLoad(IPipeline pipeline)
    =>
        _repository.Set(pipeline.WarehouseTableId, WarehouseProcessTimestamp.FromFullLoad());

    public void RemoveAll() => _repository.RemoveAll();

    /// <summary>
    /// Holds the load type already turned into its stored string, and a time that is null for a
    /// full load.
    /// </summary>
    private record WarehouseProcessTimestamp(string SerializedIncrementalLoadType, WarehouseTimeStamp? Timestamp)
    {
        /// <summary>
        /// Maps IncrementalLoadType.Add to the AddOnly string, so the stored name differs from the
        /// enum member; for example (Add, t) becomes ("AddOnly", t).
        /// </summary>
        public static WarehouseProcessTimestamp FromIncremental(
            IncrementalLoadType incrementalLoadType,
            WarehouseTimeStamp timestamp)
        =>
            new(
                incrementalLoadType switch
                {
                    IncrementalLoadType.AddAndUpdate => AddAndUpdateIncrementalLoadType,
                    IncrementalLoadType.Add => AddOnlyIncrementalLoadType,
                    _ => throw new ArgumentOutOfRangeException(
                        nameof(incrementalLoadType), 
                        incrementalLoadType, 
                        null)
                },
                timestamp
            );

        public static WarehouseProcessTimestamp FromFullLoad()
        =>
            new(
                FullLoadIncrementalLoadType,
                null
            );
    }

    private class WarehouseProcessTimestampActions : ITableStateRepositoryActions<WarehouseProcessTimestamp>
    {
        /// <summary>
        /// Both cells are found by ordinals looked up from the schema by column name, so their
        /// position in the row does not matter.
        /// </summary>
        public WarehouseProcessTimestamp GetValueFromRow(IDataRow row, IDataTableSchema schema)
        {
            // The load type column is not nullable, so the cast to a non-null string is expected
            // to hold. The time may be null after a full load, and then the timestamp stays null.
            var serializedType = (string)row[schema.Ordinal(WarehouseProcessTimestampsRepositorySchema.IncrementalLoadTypeColumn)];
            // Kept as object because the cell may hold something other than a DateTime; any such
            // value yields a null Timestamp.
            var serializedTime = row[schema.Ordinal(WarehouseProcessTimestampsRepositorySchema.LastProcessTimeColumn)];

            return new(
                serializedType,
                serializedTime is DateTime time ? WarehouseTimeStamp.FromDbDateTime(time) : null
            );
        }

        /// <summary>
        /// Yields the load type first and then the time, both typed with the property formatting
        /// data type rather than a date type; the time is turned to text by FormatForWarehouse
        /// through Safe.
        /// </summary>
        public IEnumerable<(QColumn, ValueType)> CreateValueColumns(WarehouseProcessTimestamp value)
        {
            yield return (
                    new QColumn(WarehouseProcessTimestampsRepositorySchema
                        .IncrementalLoadTypeColumn),
                    new ValueType(
                        TableStateRepositorySchema.PropertyValueFormattingDataType,
                        value.SerializedIncrementalLoadType)
                    );

            yield return (
                new QColumn(WarehouseProcessTimestampsRepositorySchema.LastProcessTimeColumn),
                new ValueType(
                    TableStateRepositorySchema.PropertyValueFormattingDataType,
                    value.Timestamp.Safe(FormatForWarehouse)));
        }

        /// <summary>
        /// Uses invariant culture so the text does not depend on the machine's culture, and keeps
        /// only milliseconds: a UTC time of 14:07:09.1234567 is written with the time part
        /// 14:07:09.123.
        /// </summary>
        private static string FormatForWarehouse(WarehouseTimeStamp timestamp)
        =>
            timestamp.ToDateTimeUtc().ToString("yyyy-MM-ddTHH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
    }
}
