/*
 * Holds the settings of a numeric output column, named Duration by default, that a history
 * transform creates, with a factory that builds an instance from shared static defaults.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public partial class DurationColumnSettings : ICreatingOutputHistoryColumnSettings
    {
        /// <summary>
        /// Each call gets its id from ColumnId.New rather than from a shared value.
        /// </summary>
        public static DurationColumnSettings CreateDefault()
        {
            return new DurationColumnSettings(
              ColumnId.New(),
                  DefaultName,
                  DefaultDataType
                  );
        }

        private static readonly DataType DefaultDataType = new NumericDataType();
        private static readonly DatabaseObjectName DefaultName = new DatabaseObjectName(new DisplayName("Duration"));

        public ColumnId OutputColumnId { get; }

        public IDatabaseObjectName Name { get; set; }

        public DataType DataType { get; set; }
    }
}
