namespace ObmeDor.Core.IncrementalLoad.Auto;

/// <summary>
/// Column names may be null; value equality makes each newly built Default compare equal.
/// </summary>
public record AutoLoadSettings( string? CreatedDateColumnName, string? ModifiedDateColumnName, bool HasDeletes, ActiveDataRange ActiveDataRange )
{
    /// <summary>
    /// Default automatic incremental loading settings.
    /// </summary>
    public static AutoLoadSettings Default => new( null, null, false, ActiveDataRange.AllActive );
}
