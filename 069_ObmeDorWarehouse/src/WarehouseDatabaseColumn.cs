/*
 * Describes a warehouse table column that cannot be changed after creation: its name, SQL type,
 * key and nullability flags, and collation. All are set once by the constructor, which does not
 * check its arguments.
 */
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse
{
    public class WarehouseDatabaseColumn
    {
        public WarehouseDatabaseColumn(string name,
            SqlDataType dataType,
            bool isKey,
            bool isNullable,
            Collation collation)
        {
            ColumnName = name;
            DataType = dataType;
            IsKey = isKey;
            IsNullable = isNullable;
            Collation = collation;
        }

        public string ColumnName { get; }
        
        public SqlDataType DataType { get; }
        
        public bool IsKey { get; }
        
        public bool IsNullable { get; }

        public Collation Collation { get; }
    }
}
