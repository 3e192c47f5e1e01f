/*
 * Stores one OData database schema as JSON in the warehouse table PublishedSchema, through a
 * generic StateRepository keyed by Guid. SetSchema, Retrieve and Clear all use the same fixed
 * Guid, so they address a single schema row. The nested actions class gives the StateRepository
 * its key constraint, row parsing and insert statement. It converts between the immutable schema
 * types and DTOs for serialization.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Data;
using Pelvazo.Attributes;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

using static ObmeDor.Core.Security.Warehouse.ODataWarehouseSchemaRepositorySchema;

namespace ObmeDor.Core.Security.Warehouse;

[NoAutomaticRegistration]
internal class ODataWarehouseSchemaRepository : IODataWarehouseSchemaRepository
{
    /// <summary>
    /// These names must match the column names in TableSchema. Inside this class they take
    /// precedence over the statically imported constants of the same name.
    /// </summary>
    private const string IdColumn = "Id";
    private const string SchemaColumn = "Schema";

    /// <summary>
    /// The single key under which the schema row is written, read and removed.
    /// </summary>
    private static readonly Guid Id = Guid.Parse("da238d54-3b94-4f41-95ca-bb90ff2c0168");
        
    private readonly StateRepository<Guid, ODataDatabaseSchema> _stateRepository;

    public ODataWarehouseSchemaRepository(IWarehouseCommandExecutor executor)
    {
        // TableId and TableSchema come from the static import and define the table with an Id and
        // a Schema column.
        _stateRepository = new StateRepository<Guid, ODataDatabaseSchema>(TableId, TableSchema,
            new ODataWarehouseSchemaRepositoryActions(), executor);
    }

    public Pelvazo.Collections.Maybe<ODataDatabaseSchema> Retrieve(CancellationToken cancellationToken)
    {
        return _stateRepository.Get(Id, cancellationToken);
    }
    
    public void Clear()
    {
        _stateRepository.Remove(Id);
    }
    
    public void SetSchema(ODataDatabaseSchema schema)
    {
        _stateRepository.Set(Id, schema);
    }

    private class ODataWarehouseSchemaRepositoryActions : IStateRepositoryActions<Guid, ODataDatabaseSchema>
    {
        public IConstraint GenerateKeyConstraint(Guid key)
        {
            // Matches rows whose Id equals the key's string form, typed with the same data type
            // used when inserting.
            return new QTwoExpressionConstraint(new QColumn(IdColumn), ConstraintOperator.EqualTo,
                new QLiteral(IdDataType, key.ToString()));
        }

        public Guid GetKeyFromRow(IDataRow row, IDataTableSchema schema)
        {
            // The Id column holds the Guid as text, so it is cast to string and parsed. A value
            // that is not a Guid makes Guid.Parse throw.
            return Guid.Parse((string)row[schema.Ordinal(IdColumn)]);
        }

        public ODataDatabaseSchema GetValueFromRow(IDataRow row, IDataTableSchema schema)
        {
            // Deserializes the Schema column's JSON into DTOs and rebuilds the immutable types.
            // Their constructors throw if a required field came back null.
            return FromDto(((string)row[schema.Ordinal(SchemaColumn)]).PelvazoFromCleanJson<ODataDatabaseSchemaDto>());
        }

        public QInsert GenerateInsert(PelvazoTableId tableId, Guid key, ODataDatabaseSchema value)
        {
            // The schema is mapped to DTOs before serializing, and GetValueFromRow maps them back,
            // so the stored JSON follows the DTO shape.
            var valueJson = ToDto(value).PelvazoToCleanJson();

            var insert = new QInsert(tableId);
            // key.ToString() gives the hyphenated form, for example
            // da238d54-3b94-4f41-95ca-bb90ff2c0168, which GetKeyFromRow parses back.
            insert.AddColumnValuePair(new QColumn(IdColumn), new QLiteral(IdDataType, key.ToString()));
            insert.AddColumnValuePair(new QColumn(SchemaColumn), new QLiteral(SchemaDataType, valueJson));
            return insert;
        }

        /// <summary>
        /// Each ToDto overload copies one level, and overload resolution in Select walks from
        /// tables down to columns.
        /// </summary>
        private static ODataDatabaseSchemaDto ToDto(ODataDatabaseSchema schema)
        {
            return new ODataDatabaseSchemaDto
            {
                Tables = schema.Tables.Select(ToDto).ToList()
            };
        }

        private static ODataTableSchemaDto ToDto(ODataTableSchema table)
        {
            return new ODataTableSchemaDto
            {
                Name = table.Name,
                SchemaOwner = table.SchemaOwner,
                Columns = table.Columns.Select(ToDto).ToList()
            };
        }

        private static ODataColumnSchemaDto ToDto(ODataColumnSchema column)
        {
            return new ODataColumnSchemaDto
            {
                Name = column.Name,
                Nullable = column.Nullable,
                Type = column.Type
            };
        }
        
        /// <summary>
        /// FromDto mirrors ToDto and copies lists into arrays. An empty Tables or Columns list
        /// round-trips as an empty array.
        /// </summary>
        private static ODataDatabaseSchema FromDto(ODataDatabaseSchemaDto schema)
        {
            return new ODataDatabaseSchema(schema.Tables.Select(FromDto).ToArray());
        }

        private static ODataTableSchema FromDto(ODataTableSchemaDto table)
        {
            return new ODataTableSchema(table.SchemaOwner, table.Name, table.Columns.Select(FromDto).ToArray());
        }

        private static ODataColumnSchema FromDto(ODataColumnSchemaDto column)
        {
            return new ODataColumnSchema(column.Name, column.Type, column.Nullable);
        }
        
        private class ODataDatabaseSchemaDto
        {
            public required List<ODataTableSchemaDto> Tables { get; set; }
        }

        private class ODataTableSchemaDto
        {
            public required string SchemaOwner { get; set; }
            public required string Name { get; set; }
            public required List<ODataColumnSchemaDto> Columns { get; set; }
        }
        
        private class ODataColumnSchemaDto
        {
            public required string Name { get; set; }
            public required Pelvazo.Collections.Maybe<DbType> Type { get; set; }
            public required bool Nullable { get; set; }
        }
    }
}

/// <summary>
/// Public definition of the table that holds the schema row, which the repository also uses through
/// its static import.
/// </summary>
public static class ODataWarehouseSchemaRepositorySchema
{
    public static readonly PelvazoTableId TableId = new PelvazoTableId("PublishedSchema");
    internal const string IdColumn = "Id";
    internal static readonly SqlDataType IdDataType = SqlStringDataType.Guid;
    internal const string SchemaColumn = "Schema";
    /// <summary>
    /// Uses the maximum-length string type, so the whole serialized schema fits in one column
    /// value.
    /// </summary>
    internal static readonly SqlDataType SchemaDataType = SqlStringDataType.Max;

    public static readonly WarehouseTableSchema TableSchema = new WarehouseTableSchema([
        new WarehouseTableColumn(IdColumn, IdDataType, true, false),
        new WarehouseTableColumn(SchemaColumn, SchemaDataType, false, true)
    ]);
}
