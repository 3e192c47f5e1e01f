using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// The source columns a data-source process reported (after conversion from its dto) as the schema columns the
    /// modeller keeps, field by field and in the same order.
    /// </summary>
    public static class SourceColumnExtensions
    {
        public static IReadOnlyList<SourceSchemaColumn> ToSourceSchemaColumn(this IReadOnlyList<SourceColumn> columns) =>
            columns.Select(c => new SourceSchemaColumn(
                    c.Name, c.Caption, c.IsKey, c.IsRequired, c.DataType, c.Description, c.IsSystem, c.IsRequiredForDeletes))
                .ToList();
    }
}
