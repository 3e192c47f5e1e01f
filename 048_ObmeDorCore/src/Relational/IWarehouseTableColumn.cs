/*
 * Describes one warehouse table column: its name, SQL data type, nullability and collation,
 * whether it is a key, and an optional key ordinal.
 */
using System;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Relational
{
    public interface IWarehouseTableColumn
    {
        String      Name        { get; }
        SqlDataType DataType    { get; }
        Boolean     IsKey       { get; }
        Int32?      KeyOrdinal  { get; }
        Boolean     IsNullable  { get; }
        Collation   Collation   { get; }
    }
}
