/*
 * Serialized history table schema: the key columns, the tracked columns, and the revision,
 * revision start and revision end columns, each in serialized column form.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    internal class SHistoryTableSchema
    {
        public List<SWarehouseTableColumn> Keys { get; set; }
        public List<SWarehouseTableColumn> TrackedColumns { get; set; }
        public SWarehouseTableColumn Revision { get; set; }
        public SWarehouseTableColumn RevisionStart { get; set; } 
        public SWarehouseTableColumn RevisionEnd { get; set; }
    }
}
