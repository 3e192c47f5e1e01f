/*
 * Settings for a created pivot column: output id, database object name and a settable data type.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    using System;


    using ObmeDor.Core.Relational;

    public partial class UnpivotPivotColumnSettings : ICreatingOutputColumnSettings
    {
        internal static readonly DataType DefaultPivotColumnDataType = StringDataType.Default;

        /// <summary>
        /// Generates a new GUID-based id on each call, so columns built from the same name still
        /// get distinct ids, typed as the string default.
        /// </summary>
        public UnpivotPivotColumnSettings(DisplayName name)
            : this(new ColumnId(Guid.NewGuid().ToString()), new DatabaseObjectName(name), DefaultPivotColumnDataType)
        {
        }

        public DataType DataType { get; set; }

        public ColumnId OutputColumnId { get; }

        public IDatabaseObjectName Name { get; set; }
    }
}
