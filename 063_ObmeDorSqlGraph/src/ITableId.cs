namespace ObmeDor.SqlGraph;

/// <summary>
/// Identifies a table or view of the warehouse without naming it; a <see cref="INamedTableIdResolver"/>
/// turns it into its schema and physical name.
/// </summary>
public interface ITableId
{
    T Accept<T>(ITableIdVisitor<T> visitor);
}

/// <summary>
/// A table the loaders materialize from a source: a staging table.
/// </summary>
public interface ISourceMaterializedTableId : ITableId
{
}

/// <summary>
/// The final staging table of a pipeline.
/// </summary>
public interface IStagingTableId : ISourceMaterializedTableId
{
}

/// <summary>
/// The table a pipeline publishes to the warehouse.
/// </summary>
public interface IWarehouseTableId : ITableId
{
    string Table { get; }
}

/// <summary>
/// A table or view that only exists while previewing.
/// </summary>
public interface IPreviewTableId : ITableId
{
}

/// <summary>
/// A preview table or view owned by one preview run, told apart from other runs by its instance id.
/// </summary>
public interface IPreviewTempTableId : IPreviewTableId
{
    Guid PreviewInstanceId { get; }
}

/// <summary>
/// A source table materialized for previewing.
/// </summary>
public interface ISourceMaterializedPreviewTableId : IPreviewTableId
{
}

/// <summary>
/// Resolves a table id to the schema and physical name it has in the warehouse.
/// </summary>
public interface INamedTableIdResolver
{
    NamedTableId Resolve(ITableId tableId);
}
