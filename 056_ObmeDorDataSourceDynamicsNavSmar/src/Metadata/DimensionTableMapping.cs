/*
 * Describes the three ways a dimension table can be tied to its entry tables, and gives callers
 * one exhaustive type switch over them. The individual mapping pairs one entry table with one
 * dimension table. The NAV 6 mapping shares one dimension table across several entry tables, each
 * identified by a NAV table number plus a virtual table id. The NAV 7 mapping shares the schema's
 * fixed dimension set entry table across several entry tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsNav.Api;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Metadata
{
    public static class DimensionTableMappingExtensions
    {
        /// <summary>
        /// Calls exactly one handler, chosen by the mapping's runtime type, and returns its result.
        /// Any other implementation, and a null mapping, falls to the discard arm and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [Pure]
        public static T Match<T>(
            this IDimensionTableMapping mapping,
            [InstantHandle] Func<IndividualDimensionTableMapping, T> individual,
            [InstantHandle] Func<SharedNav6DimensionTableMapping, T> nav6,
            [InstantHandle] Func<SharedNav7DimensionTableMapping, T> nav7)
        {
            return mapping switch
            {
                IndividualDimensionTableMapping m
                => individual(m),
                SharedNav6DimensionTableMapping m
                => nav6(m),
                SharedNav7DimensionTableMapping m
                => nav7(m),
                _
                => throw new ArgumentOutOfRangeException(nameof(mapping)),
            };
        }
    }

    /// <summary>
    /// One entry table whose dimensions live in its own dimension table.
    /// </summary>
    public class IndividualDimensionTableMapping : IDimensionTableMapping
    {
        public IndividualDimensionTableMapping(VirtualTableId entryTable, VirtualTableId dimensionTable)
        {
            EntryTable = entryTable;
            DimensionTable = dimensionTable;
        }

        public VirtualTableId EntryTable { get; }
        public VirtualTableId DimensionTable { get; }
    }

    public class SharedNav6DimensionTableMapping : IDimensionTableMapping
    {
        public SharedNav6DimensionTableMapping([InstantHandle] IEnumerable<Nav6TableId> entryTables, VirtualTableId dimensionTable)
        {
            // The sequence is copied to an array once, at construction, so the exposed list stays
            // fixed even if the source changes later.
            EntryTables = entryTables.ToArray();
            DimensionTable = dimensionTable;
        }

        public IReadOnlyList<Nav6TableId> EntryTables { get; }
        public VirtualTableId DimensionTable { get; }
    }

    /// <summary>
    /// The dimension table is not a constructor argument, because every instance uses the schema's
    /// dimension set entry table.
    /// </summary>
    public class SharedNav7DimensionTableMapping : IDimensionTableMapping
    {
        public SharedNav7DimensionTableMapping([InstantHandle] IEnumerable<VirtualTableId> entryTables)
        {
            EntryTables = entryTables.ToArray();
        }

        public IReadOnlyList<VirtualTableId> EntryTables { get; }
        public VirtualTableId DimensionTable => DynamicsNavSchema.DimensionSetEntry.TableId;
    }

    /// <summary>
    /// Pairs a numeric NAV table number with the virtual table id it maps to.
    /// </summary>
    public class Nav6TableId
    {
        public Nav6TableId(NavTableId id, VirtualTableId tableId)
        {
            Id = id;
            TableId = tableId;
        }

        public NavTableId Id { get; }
        public VirtualTableId TableId { get; }
    }
}
