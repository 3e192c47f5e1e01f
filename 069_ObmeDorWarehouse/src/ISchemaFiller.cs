/*
 * Internal contract that returns a DataTable of schema built from an adapter.
 */
using System.Data;
using System.Data.Common;

namespace ObmeDor.Warehouse
{
    internal interface ISchemaFiller
    {
        DataTable FillSchema(DbDataAdapter dataAdapter);
    };
}
