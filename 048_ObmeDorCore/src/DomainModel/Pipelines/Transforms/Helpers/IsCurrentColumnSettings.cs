/*
 * Holds the settings of a boolean output column, named IsCurrent by default, that a history
 * transform creates.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public partial class IsCurrentColumnSettings : ICreatingOutputHistoryColumnSettings
    {
        private static readonly DataType DefaultDataType = new BooleanDataType();
        private static readonly DatabaseObjectName DefaultName = new DatabaseObjectName(new DisplayName("IsCurrent"));

        /// <summary>
        /// Each parameterless instance gets a new ColumnId but is given the same static default
        /// name and type objects.
        /// </summary>
        public IsCurrentColumnSettings()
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
