using ObmeDor.CubeModel.DataTypes;

namespace ObmeDor.CubeModel;

/// <summary>
/// A column of a cube table, with its cube data type.
/// </summary>
public class CColumn
{
    public CColumn(CColumnName name, CTableId tableId, ICubeDataType dataType)
    {
        Name = name;
        TableId = tableId;
        DataType = dataType;
    }

    public CColumnName Name { get; }
    public CTableId TableId { get; }
    public ICubeDataType DataType { get; }
}
