/*
 * Output column view model: the id and parent column id are read-only, while the name, database
 * name override, note and description can be edited.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.OutColumn
{
    [UsedInTypeScript]
    public interface IOutColumnViewModel
    {
        string Id { get; }

        string ParentColumnId { get; }

        string Name { get; set; }

        string OverriddenDatabaseName { get; set; }

        bool OverrideDatabaseName { get; set; }

        DataTypeViewModel DataType { get; }

        ColumnSettingsType Kind { get; }

        string Note { get; set; }

        string Description { get; set; }

        /// <summary>
        /// DataType has no setter here, so SetDataType is the way to change it. The core type is
        /// written out in full because this file imports both the core relational namespace and
        /// Shared, and both contain a DataType.
        /// </summary>
        void SetDataType(ObmeDor.Core.Relational.DataType dataType);
    }
}
