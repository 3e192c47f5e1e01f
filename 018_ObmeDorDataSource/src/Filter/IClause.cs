namespace ObmeDor.DataSource.Filter;

/// <summary>
/// Describes clause model.
/// </summary>
public interface IClause : IFilterNode<IClause>
{
    /// <summary>
    /// Gets column name.
    /// </summary>
    string ColumnName { get; }

    /// <summary>
    /// Gets a value indicating whether negation applies.
    /// </summary>
    bool Not { get; }
}
