/*
 * Contract for building the SQL queries that profile a single column: one query for aggregate
 * counts and one for value frequencies.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;

public interface IColumnProfilerQueryGenerator
{
    IQuerySql CreateQueryForCounts(
        ITableId tableId,
        IColumn column,
        string countColumnName,
        string distinctCountColumnName,
        string notNullCountColumnName,
        string notNullOrEmptyCountColumnName,
        string maxValueColumnName);

    /// <summary>
    /// The two name arguments set the aliases of the value and count columns in the result.
    /// </summary>
    IQuerySql CreateQueryForValues(ITableId tableId, IColumn column, string countColumnName, string valueColumnName);
}
