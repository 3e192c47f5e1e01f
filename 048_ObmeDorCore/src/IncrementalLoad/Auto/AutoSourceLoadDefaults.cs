namespace ObmeDor.Core.IncrementalLoad.Auto;

/// <summary>
/// Defaults for automatic incremental load settings on specific data source.
/// This should be populated with values based on database-specific datasource properties. 
/// </summary>
public record AutoSourceLoadDefaults( string? CreatedTimestampColumn, string? ModifiedTimestampColumn )
{
   
    /// <summary>
    /// Creates a new instance per access; value equality keeps every Empty result equal.
    /// </summary>
    public static AutoSourceLoadDefaults Empty => new(null, null);

    
}
