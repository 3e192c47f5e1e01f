/*
 * Holds the settings of an integer output column, named RevisionId by default, that a history
 * transform creates.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public partial class RevisionColumnSettings : ICreatingOutputHistoryColumnSettings
    {
        private static readonly DataType DefaultDataType = new IntegerDataType();
        private static readonly DatabaseObjectName DefaultName = new DatabaseObjectName(new DisplayName("RevisionId"));
        /// <summary>
        /// Each parameterless instance gets a new ColumnId, while the default name and type objects
        /// are built once and shared.
        /// </summary>
        public RevisionColumnSettings()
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
