/*
 * Immutable record that pairs a schema with a sequence of rows. Its init-only properties let
 * with-expressions replace either one.
 */
using JetBrains.Annotations;

namespace ObmeDor.Core.Relational.Data
{
    public record StreamDataTable(IStreamDataTableSchema Schema, System.Collections.Generic.IEnumerable<IDataRow> Rows) : IStreamDataTable
    {
        public IStreamDataTableSchema Schema { get; init; } = Schema;

        public System.Collections.Generic.IEnumerable<IDataRow> Rows { get; init; } = Rows;
    }
}
