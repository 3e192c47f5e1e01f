/*
 * A schema column model that also carries an optional Union column view model.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Step
{
    [UsedInTypeScript]
    public class UnionSchemaColumnModel : SchemaColumnModel
    {
        [CanBeNull]
        public IColumnViewModel Union { get; set; }
    }
}
