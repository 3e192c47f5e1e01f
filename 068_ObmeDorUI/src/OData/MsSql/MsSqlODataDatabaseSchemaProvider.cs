/*
 * Reads the table and view metadata of a warehouse connection and turns it into the OData schema.
 * CreateDatabaseSchema opens a reader through the factory with the configured OData timeout and
 * owner Warehouse. It turns each table or view into an ODataTableSchema and maps each column's SQL
 * type name to a DbType through the fixed SqlDbTypes table. The reader lives only for that one
 * call.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.Security.Warehouse;
using DatabaseSchemaReader.DataSchema;
using System.Linq;

namespace ObmeDor.UI.OData.MsSql
{
    [SingleInstance]
    internal class MsSqlODataDatabaseSchemaProvider
    {
        private readonly IDatabaseReaderFactory _databaseReaderFactory;
        private readonly ODataQueryTimeoutSeconds _timeout;

        public MsSqlODataDatabaseSchemaProvider(IDatabaseReaderFactory databaseReaderFactory, ODataQueryTimeoutSeconds timeout)
        {
            _databaseReaderFactory = databaseReaderFactory;
            _timeout = timeout;
        }

        public ODataDatabaseSchema CreateDatabaseSchema(DbConnection connection)
        {
            using (IDatabaseReader databaseReader = _databaseReaderFactory.GetReader(connection, (int)_timeout, "Warehouse"))
            {
                // ToArray builds every table schema before the using block disposes the reader, so
                // nothing is read lazily from a disposed reader.
                return new ODataDatabaseSchema(WarehouseTablesAndViews(databaseReader).Select(CreateTableSchema).ToArray());
            }
        }

        private static IEnumerable<DatabaseTable> WarehouseTablesAndViews(IDatabaseReader databaseReader)
        {
            return databaseReader.TablesAndViews();
        }

        private static ODataTableSchema CreateTableSchema(DatabaseTable dbTable)
        {
            // Each column keeps its name and nullability; its type comes from GetEdmType and may
            // be empty for type names not in SqlDbTypes.
            ODataColumnSchema[] columns = dbTable.Columns.Select(c => new ODataColumnSchema(c.Name, GetEdmType(c.DbDataType), c.Nullable)).ToArray();

            return new ODataTableSchema(dbTable.SchemaOwner, dbTable.Name, columns);
        }

        /// <summary>
        /// Lookup is exact and case-sensitive, because SqlDbTypes uses the default string comparer:
        /// "int" maps to Int32, while "INT" or an unlisted name finds no entry.
        /// </summary>
        private static Maybe<DbType> GetEdmType(string dbDataType)
        {
            return SqlDbTypes.GetMaybe(dbDataType);
        }

        /// <summary>
        /// datetime, datetime2 and smalldatetime all map to DateTimeOffset, while date and time
        /// keep their own types; every character and text type, and xml, maps to String.
        /// </summary>
        private static readonly Dictionary<string, DbType> SqlDbTypes = new Dictionary<string, DbType>
        {
            {"bigint", DbType.Int64},
            {"binary", DbType.Binary},
            {"bit", DbType.Boolean},
            {"char", DbType.String},
            {"date", DbType.Date},
            {"datetime", DbType.DateTimeOffset},
            {"datetime2", DbType.DateTimeOffset},
            {"datetimeoffset", DbType.DateTimeOffset},
            {"decimal", DbType.Decimal},
            {"image", DbType.Binary},
            {"int", DbType.Int32},
            {"float", DbType.Double},
            {"money", DbType.Decimal},
            {"nchar", DbType.String},
            {"ntext", DbType.String},
            {"nvarchar", DbType.String},
            {"numeric", DbType.Decimal},
            {"real", DbType.Single},
            {"smalldatetime", DbType.DateTimeOffset},
            {"smallint", DbType.Int16},
            {"smallmoney", DbType.Decimal},
            {"text", DbType.String},
            {"time", DbType.Time},
            {"tinyint", DbType.Byte},
            {"uniqueidentifier", DbType.Guid},
            {"varbinary", DbType.Binary},
            {"varchar", DbType.String},
            {"xml", DbType.String}
        };
    }
}
