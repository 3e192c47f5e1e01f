/*
 * Holds the columns of one source as a flat list, plus at most one table name whose columns are
 * unknown, plus a flag saying that any column may match. ApplyAlias requalifies every column with
 * a source alias, Reduce keeps the columns of one table, and Except drops columns by visible name.
 * Each of these returns a new instance. The open table name follows aliasing and reduction, so a
 * wildcard source stays reachable under its outer name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.SqlParser.Visitors
{
    public class QueryColumns : IQueryColumns
    {
        /// <summary>
        /// Null when no table is open-ended, and the constructors other than the first always leave
        /// it null.
        /// </summary>
        private readonly string tableWithAnyColumns;
        public QueryColumns(IReadOnlyList<IQueryColumn> columns, string tableWithAnyColumns)
        {
            this.tableWithAnyColumns = tableWithAnyColumns;
            this.Columns = columns;
        }

        public QueryColumns(bool matchAnyColumn)
            : this(Array.Empty<IQueryColumn>(), null)
        {
            // Set after the chained constructor runs, which leaves the column list empty and the
            // open table null.
            this.MatchAnyColumn = matchAnyColumn;
        }

        public QueryColumns(IReadOnlyList<IQueryColumn> columns)
            : this(columns, null)
        {
            this.Columns = columns;
        }

        public IReadOnlyList<IQueryColumn> Columns { get; }
        public IReadOnlyList<string> TablesWithAnyColumns => this.tableWithAnyColumns.ToEnumerableOrEmpty();

        /// <summary>
        /// The private init accessor lets Except copy the flag through an object initializer.
        /// </summary>
        public bool MatchAnyColumn { get; private init; }

        public IQueryColumns ApplyAlias(string? alias)
        {
            if (alias == null)
            {
                return this;
            }
            // The alias becomes the open table name when this set had one or matched any column.
            // The new set's flag stays false. For example, a function source (empty columns, flag
            // true) aliased "f" becomes an empty column list with TablesWithAnyColumns ["f"] and
            // MatchAnyColumn false.
            return new QueryColumns(this.Columns.Select(c => c.ApplyTableAlias(alias)).ToList(),
                                    this.tableWithAnyColumns.IsNotEmpty() || MatchAnyColumn ? alias : null);
        }

        public IQueryColumns Reduce(string? alias)
        {
            //This reduction is considered final, once we have taken only some columns, the other columns are no longer available
            //for further selections
            return new QueryColumns(this.Columns.Where(c => c.TableName.EqualsIgnoreCase(alias) || c.TableName.IsNullOrEmpty()).ToList(),
                                    this.tableWithAnyColumns.EqualsIgnoreCase(alias) || MatchAnyColumn ? alias : null);
        }

        public IQueryColumns Except(IReadOnlyList<string> columnNames)
        {
            // Drops columns by the name they show at this level, ignoring case, so a renamed column
            // is removed by its alias.
            return new QueryColumns(this.Columns.Where(c => columnNames.None(cn => cn.EqualsIgnoreCase(c.Name))).ToList(),
                                    tableWithAnyColumns)
            {
                // Unlike ApplyAlias and Reduce, Except keeps the any-column flag as it was.
                MatchAnyColumn = MatchAnyColumn
            };
        }
    }
}
