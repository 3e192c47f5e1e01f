using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    internal class SHistoryTableSchemaHistory
    {
        /// <summary>
        /// The current layout may be absent, so readers must handle null.
        /// </summary>
        [CanBeNull]
        public SHistoryTableSchema CurrentSchema { get; set; }
    }
}
