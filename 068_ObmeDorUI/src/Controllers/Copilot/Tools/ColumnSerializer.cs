/*
 * Maps two kinds of column input to the copilot's serialized column, which pairs a column id with
 * serialized update options.
 */
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Controllers.Copilot.Tools;

public class ColumnSerializer
{
    public static CopilotSerializedTypes.CColumn SerializedColumn(SColumnUpdateOptionsMapping column)
    {
        return new CopilotSerializedTypes.CColumn(
            column.ColumnId.Value,
            ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(column.Options));
    }

    /// <summary>
    /// From a plain column, the options are built only from its name and data type; the mapping
    /// overload passes its existing options object instead.
    /// </summary>
    public static CopilotSerializedTypes.CColumn SerializedColumn(SColumn column)
    {
        return new CopilotSerializedTypes.CColumn(
            column.Id.Value,
            ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(column.Name, column.DataType));
    }
}
