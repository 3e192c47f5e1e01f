/*
 * Builds CColumn objects from serialization-model columns for the pipeline summary. Each
 * SerializedColumn overload copies the column id and hands the options to
 * ColumnUpdateOptionsSerializer. That builder fills the name through
 * DatabaseObjectNameSerialization and passes the data type through Safe with
 * DataTypeSerialization.SerializedDataType.
 */
using ObmeDor.CubeModel;
using ObmeDor.SerializationModel;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Copilot.PipelineSummary
{
    public class ColumnSerializer
    {
        public static CColumn SerializedColumn(SColumnUpdateOptionsMapping column)
        {
            // The raw Value of the mapping's id is copied, and the mapping's options object is
            // converted whole.
            var cColumn = new CColumn
            {
                ColumnId = column.ColumnId.Value,
                Options = ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(column.Options)
            };

            return cColumn;
        }
        
        public static CColumn SerializedColumn(SColumn column)
        {
            // An SColumn has no options object, so its Name and DataType go to the two-argument
            // builder instead.
            var cColumn = new CColumn
            {
                ColumnId = column.Id.Value,
                Options = ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(column.Name, column.DataType)
            };

            return cColumn;
        }
    }
    
    public class ColumnUpdateOptionsSerializer
    {
        
        public static CColumnUpdateOptions SerializedColumnUpdateOptions(SColumnUpdateOptions columnUpdateOptions)
        {
            // The options object itself is passed as the source of the serialized name.
            var col = new CColumnUpdateOptions
            {
                Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(columnUpdateOptions),
                DataType = columnUpdateOptions.DataType.Safe(DataTypeSerialization.SerializedDataType)
            };

            return col;
        }
        
        public static CColumnUpdateOptions SerializedColumnUpdateOptions(SDatabaseObjectName columnUpdateOptions, SDataType columnDataType)
        {
            var col = new CColumnUpdateOptions
            {
                Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(columnUpdateOptions),
                DataType = columnDataType.Safe(DataTypeSerialization.SerializedDataType)
            };

            return col;
        }
    }
}
