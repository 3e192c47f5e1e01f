/*
 * Settings for a created unpivot measure column: output id, database object name and a settable
 * data type override.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{

    using ObmeDor.Core.Relational;

    public partial class UnpivotMeasureColumnSettings : ICreatingOutputColumnSettings
    {
        /// <summary>
        /// Wraps the display name in a DatabaseObjectName and passes null as the third argument.
        /// </summary>
        public UnpivotMeasureColumnSettings(DisplayName name, ColumnId columnId)
            : this(columnId, new DatabaseObjectName(name), null)
        {
        }

        public DataType DataTypeOverride { get; set; }

        public ColumnId OutputColumnId { get; }

        public IDatabaseObjectName Name { get; set; }
    }
}
