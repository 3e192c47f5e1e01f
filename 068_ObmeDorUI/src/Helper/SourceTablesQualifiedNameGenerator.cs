using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core;
using Pelvazo.Text;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Used when schemas are hidden: only the "Pelvazo" schema keeps its prefix, so those tables stay
/// apart from same-named tables elsewhere.
/// </summary>
public class SingleSchemaTableIdQualifiedNameGenerator : ITableIdQualifiedNameGenerator
{
    public string Generate(VirtualTableId tableId)
    {
        return tableId.Schema == "Pelvazo" ? $"{tableId.Schema}.{tableId.Table}" : tableId.Table;
    }
}

/// <summary>
/// A null or empty schema gives the bare table name, so no leading dot appears.
/// </summary>
public class MultipleSchemaTableQualifiedNameGenerator : ITableIdQualifiedNameGenerator
{
    public string Generate(VirtualTableId tableId)
    {
        return tableId.Schema.IsNullOrEmpty() ? tableId.Table : $"{tableId.Schema}.{tableId.Table}";
    }
}

public class TableIdQualifiedNameGeneratorFactory
{
    /// <summary>
    /// The flag normally comes from SourceSchemaDisplaySchemaJudge.ShouldDisplaySchema.
    /// </summary>
    public ITableIdQualifiedNameGenerator CreateGenerator(bool shouldDisplaySchema)
    {
        return shouldDisplaySchema ? new MultipleSchemaTableQualifiedNameGenerator() : new SingleSchemaTableIdQualifiedNameGenerator();
    }
}
