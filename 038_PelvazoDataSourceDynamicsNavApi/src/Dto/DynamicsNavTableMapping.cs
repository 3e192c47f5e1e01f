using System.Collections.Generic;

namespace Pelvazo.DataSource.DynamicsNav.Api.Dto
{
    /// <summary>
    /// One dimension table with the entry tables it serves, both by name and by numeric ID. Type
    /// tells which layout applies.
    /// </summary>
    public class DynamicsNavTableMapping
    {
        public DynamicsNavTableMappingType Type { get; set; }
        public TableId DimensionTable { get; set; }
        public IEnumerable<TableId> EntryTables { get; set; }
        public IEnumerable<int> EntryTableIds { get; set; }
    }

    /// <summary>
    /// Different types of mappings from dimensions to a given table -
    /// e.g. A single dimension for a table, vs.
    /// MS NAV v6's use of Dimensions, Dimension Sets, and Dimension Set Entries
    /// (which are shared by every table with a dimension assigned)
    /// </summary>
    public enum DynamicsNavTableMappingType
    {
        /// <summary>
        /// One dimension table per entry table.
        /// </summary>
        Individual = 0,
        /// <summary>
        /// Shared dimension table across multiple source tables, (NAV v6)
        /// </summary>
        SharedNav6 = 1,
        /// <summary>
        /// Shared dimension table across multiple source tables, (NAV v7)
        /// </summary>
        SharedNav7 = 2
    }
}
