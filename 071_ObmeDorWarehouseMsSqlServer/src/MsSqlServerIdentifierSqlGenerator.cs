/*
 * Quotes SQL Server identifiers in square brackets and joins a schema and table into a two-part
 * name, throwing dedicated exceptions for null or empty parts.
 */
using System;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Generates Sql from SqlGraph identifier objects.
    /// </summary>
    public class MsSqlServerIdentifierSqlGenerator : IIdentifierSqlGenerator
    {
        public string GenerateSql(string identifier)
        {
            if (identifier.IsNullOrEmpty())
            {
                throw new EmptyIdentifierNotPermittedException();
            }

            // Each closing bracket inside the name is doubled so it cannot end the quoting early,
            // e.g. a]b becomes [a]]b].
            return $"[{identifier.EscapeByDoubling("]")}]";
        }

        public string GenerateSql(NamedTableId table)
        {
            if (table == null)
            {
                throw new ArgumentNullException(nameof(table));
            }

            // Table is checked before Schema, so when both are empty the empty-table exception is
            // thrown.
            if (table.Table.IsNullOrEmpty())
            {
                throw new EmptyTableNotPermittedException();
            }

            if (table.Schema.IsNullOrEmpty())
            {
                throw new EmptySchemaNotPermittedException();
            }

            return $"{GenerateSql(table.Schema)}.{GenerateSql(table.Table)}";
        }
    }
}
