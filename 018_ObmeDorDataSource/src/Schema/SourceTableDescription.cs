/*
 * Immutable pairing of a table id with its description and label, all fixed at construction.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.DataSource.Schema
{
    public sealed class SourceTableDescription
    {
        /// <summary>
        /// Note the argument order: the description comes before the label.
        /// </summary>
        public SourceTableDescription(VirtualTableId tableId, string description, string label)
        {
            TableId = tableId;
            Description = description;
            Label = label;
        }

        public VirtualTableId TableId { get; }

        public string Description { get; }

        public string Label { get; }
    }
}
