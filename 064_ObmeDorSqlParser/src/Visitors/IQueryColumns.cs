using System.Collections.Generic;

namespace ObmeDor.SqlParser.Visitors;

/// <summary>
/// This is the column set passed between query contexts. ApplyAlias, Reduce and Except each return
/// a set, so keep using the returned value.
/// </summary>
public interface IQueryColumns
{
    public IReadOnlyList<IQueryColumn> Columns { get; }

    public IReadOnlyList<string> TablesWithAnyColumns { get; }
    
    public bool MatchAnyColumn { get; }
    
    
    /// <summary>
    /// all columns are now available by alias
    /// </summary>
    public IQueryColumns ApplyAlias(string alias);

    /// <summary>
    /// duplicated alias columns are mutually exclusive
    /// </summary>
    public IQueryColumns Reduce(string alias);

    /// <summary>
    /// remove columns by Names if they are in the context
    /// </summary>
    public IQueryColumns Except(IReadOnlyList<string> columnNames);
}
