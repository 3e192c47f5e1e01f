/*
 * Holds the settings of a UTC date-time output column, named RevisionStart by default, that a
 * history transform creates.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public partial class RevisionStartColumnSettings : ICreatingOutputHistoryColumnSettings
    {
        private static readonly DataType DefaultDataType = DateTimeDataType.Utc;
        private static readonly DatabaseObjectName DefaultName = new DatabaseObjectName(new DisplayName("RevisionStart"));

        /// <summary>
        /// New instances get a fresh ColumnId; the name and the UTC type come from static fields
        /// built once for this type.
        /// </summary>
        public RevisionStartColumnSettings()
            : this(ColumnId.New(),
                DefaultName,
                  DefaultDataType)
        {
        }

        public ColumnId OutputColumnId { get; }

        public IDatabaseObjectName Name { get; set; }

        public DataType DataType { get; set; }
    }
}
