/*
 * Combines several column sets into one, flattening their columns and their open-table names. If
 * any part matches any column, both lists come back empty. Alias, reduce and except calls go to
 * each part in turn, and the results are wrapped in a new aggregate, so the grouping is kept.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.SqlParser.Visitors
{
    public class AggregateQueryColumns : IQueryColumns
    {
        private readonly IReadOnlyList<IQueryColumns> inner;

        public AggregateQueryColumns(IReadOnlyList<IQueryColumns> inner)
        {
            this.inner = inner;
        }

        public AggregateQueryColumns(params IQueryColumns[] inner)
            : this(inner.ToList())
        {
        }

        /// <summary>
        /// Both lists are empty whenever MatchAnyColumn is true, so callers should check the flag
        /// before reading them.
        /// </summary>
        public IReadOnlyList<IQueryColumn> Columns => MatchAnyColumn ? new List<IQueryColumn>() : this.inner.SelectMany(c => c.Columns).ToList();
        public IReadOnlyList<string> TablesWithAnyColumns => MatchAnyColumn ? new List<string>() : this.inner.SelectMany(c => c.TablesWithAnyColumns).ToList();

        public bool MatchAnyColumn => inner.Any(qc => qc.MatchAnyColumn);

        public IQueryColumns ApplyAlias(string? alias)
        {
            return new AggregateQueryColumns(this.inner.Select(c => c.ApplyAlias(alias)).ToList());
        }

        public IQueryColumns Reduce(string? alias)
        {
            return new AggregateQueryColumns(this.inner.Select(c => c.Reduce(alias)).ToList());
        }

        public IQueryColumns Except(IReadOnlyList<string> columnNames)
        {
            return new AggregateQueryColumns(this.inner.Select(c => c.Except(columnNames)).ToList());
        }
    }
}
