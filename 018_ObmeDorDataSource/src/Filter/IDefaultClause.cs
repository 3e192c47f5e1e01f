namespace ObmeDor.DataSource.Filter;

/// <summary>
/// Provides API to work with clause which does not need additional parameters.
/// </summary>
public interface IDefaultClause : IFilterNode<IDefaultClause>
{
    /// <summary>
    /// Gets column name.
    /// </summary>
    string ColumnName { get; }
}
