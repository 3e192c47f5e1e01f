/*
 * Extends a schema column with a column view model for its SQL side.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class SqlSchemaColumnModel : SchemaColumnModel
{
    public IColumnViewModel Sql { get; set; }
}
