using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

/// <summary>
/// A table or view in the warehouse, by its physical name.
/// </summary>
public class DatabaseObject
{
    public DatabaseObject(TableType tableType, NamedTableId tableId)
    {
        TableType = tableType;
        TableId = tableId;
    }

    public TableType TableType { get; }
    public NamedTableId TableId { get; }
}
