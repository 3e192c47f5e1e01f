using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    internal class SHistoryTableSchemaHistory
    {
        /// <summary>
        /// The current layout may be absent, so readers must handle null.
        /// </summary>
        [CanBeNull]
        public ExportedHistoryTables.Serialization.SHistoryTableSchema CurrentSchema { get; set; } // the built converter's copy (same shape)
    }
}
