/*
 * Defines settings objects for union mappings and for some created output columns, plus helpers
 * that dispatch on the kind of mapping and key collections by output column id. A union mapping is
 * one of three kinds: both sides, host side only, or union side only. Match and Switch pick a
 * handler by testing the interfaces in that order. A both-side mapping uses its in-column id as
 * its output id and keeps its update options in the updating-output base class. A union-side-only
 * mapping builds a new output id from the step id and the union column id.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    /// <summary>
    /// Every constructor path here passes the in-column id as the output column id, so the
    /// mapping's output is the host's input column.
    /// </summary>
    public class BothSideUnionMapping : UpdatingOutputColumnSettings, IBothSideUnionMapping
    {
        /// <summary>
        /// Null in-column or union-column ids throw ArgumentNullException. The display name becomes
        /// the starting update options through the base constructor that takes a DisplayName.
        /// </summary>
        public BothSideUnionMapping(ColumnId inColumnId, ColumnId unionColumnId, DisplayName name, DataType unionColumnDataType)
            : base(name, inColumnId)
        {
            InColumnId = inColumnId ?? throw new ArgumentNullException(nameof(inColumnId));
            UnionColumnId = unionColumnId ?? throw new ArgumentNullException(nameof(unionColumnId));
            UnionColumnDataType = unionColumnDataType;
        }

        /// <summary>
        /// Forwards to the private constructor with the in-column id passed twice, once as the
        /// output id and once as the in-column id.
        /// </summary>
        public BothSideUnionMapping(
            ColumnId inColumnId,
            ColumnId unionColumnId,
            ColumnUpdateOptions options,
            DataType unionColumnDataType)
            : this(inColumnId, inColumnId, unionColumnId, options, unionColumnDataType)
        {
        }

        /// <summary>
        /// Accepts the output id and the in-column id separately, but both callers in this file
        /// pass the same id for both. This path does no null checks.
        /// </summary>
        private BothSideUnionMapping(
            ColumnId columnId,
            ColumnId inColumnId,
            ColumnId unionColumnId,
            ColumnUpdateOptions options,
            DataType unionColumnDataType)
                : base(options, columnId)
        {
            InColumnId = inColumnId;
            UnionColumnId = unionColumnId;
            UnionColumnDataType = unionColumnDataType;
        }

        public ColumnId InColumnId { get; }

        public ColumnId UnionColumnId { get; }

        public DataType UnionColumnDataType { get; set; }

        /// <summary>
        /// Looks the in column up in the host schema; the union column is looked up separately, in
        /// the union pipeline's schema.
        /// </summary>
        public IColumn? GetInputColumn(IPipelineTableSchema schema)
        {
            return InColumnId.Safe(id => schema[id]);
        }

        public IColumn? GetUnionColumn(IPipelineTableSchema unionPipelineSchema)
        {
            return UnionColumnId.Safe(id => unionPipelineSchema[id]);
        }

        /// <summary>
        /// Returns a new mapping and leaves this one unchanged. The new id becomes both the output
        /// id and the in-column id, and the current data type, database options, display name and
        /// union settings are carried over.
        /// </summary>
        public IBothSideUnionMapping CloneWithNewInColumnId(ColumnId columnId)
        {
            return new BothSideUnionMapping(columnId, columnId, UnionColumnId, ColumnUpdateOptions, UnionColumnDataType);
        }
    }

    public static class UnionMappingExtensions
    {
        /// <summary>
        /// The cases are tested in order, so an object that implements more than one mapping
        /// interface is treated as both-side first, then host-side. Null and any other
        /// IUnionMapping fall to the default case and throw ArgumentOutOfRangeException.
        /// </summary>
        [Pure]
        public static T Match<T>(
            this IUnionMapping mappingSettings,
            [InstantHandle] Func<IBothSideUnionMapping, T> bothSideUnionMapping,
            [InstantHandle] Func<IHostSideOnlyUnionMapping, T> hostSideOnlyUnionMapping,
            [InstantHandle] Func<IUnionSideOnlyUnionMapping, T> unionSideOnlyUnionMapping)
        {
            switch (mappingSettings)
            {
                case IBothSideUnionMapping bothSide:
                    return bothSideUnionMapping(bothSide);
                case IHostSideOnlyUnionMapping hostSideOnly:
                    return hostSideOnlyUnionMapping(hostSideOnly);
                case IUnionSideOnlyUnionMapping unionSideOnly:
                    return unionSideOnlyUnionMapping(unionSideOnly);
                default:
                    throw new ArgumentOutOfRangeException(nameof(mappingSettings));
            }
        }

        /// <summary>
        /// Dispatches the same way as Match for handlers that return nothing, and fails the same
        /// way on null or an unknown kind.
        /// </summary>
        public static void Switch(
            this IUnionMapping mappingSettings,
            [InstantHandle] Action<IBothSideUnionMapping> bothSideUnionMapping,
            [InstantHandle] Action<IHostSideOnlyUnionMapping> hostSideOnlyUnionMapping,
            [InstantHandle] Action<IUnionSideOnlyUnionMapping> unionSideOnlyUnionMapping)
        {
            switch (mappingSettings)
            {
                case IBothSideUnionMapping bothSide:
                    bothSideUnionMapping(bothSide);
                    break;
                case IHostSideOnlyUnionMapping hostSideOnly:
                    hostSideOnlyUnionMapping(hostSideOnly);
                    break;
                case IUnionSideOnlyUnionMapping unionSideOnly:
                    unionSideOnlyUnionMapping(unionSideOnly);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mappingSettings));
            }
        }
    }

    public partial class PrimaryKeyAggregationColumnSettings : ICreatingOutputColumnSettings
    {
        /// <summary>
        /// Data type used by the two-argument constructor; one IntegerDataType instance is shared
        /// by all settings created that way.
        /// </summary>
        private static readonly DataType DefaultDataType = new IntegerDataType();

        public PrimaryKeyAggregationColumnSettings(ColumnId columnId, IDatabaseObjectName name)
            : this(columnId, name, DefaultDataType)
        { }

        public DataType DataType { get; set; }
        public ColumnId OutputColumnId { get; }
        public IDatabaseObjectName Name { get; set; }
    }

    public partial class RowCountAggregationColumnSettings : ICreatingOutputColumnSettings
    {
        /// <summary>
        /// Uses the same integer default as the primary-key aggregation settings.
        /// </summary>
        private static readonly DataType DefaultDataType = new IntegerDataType();

        public RowCountAggregationColumnSettings(ColumnId columnId, IDatabaseObjectName name)
            : this(columnId, name, DefaultDataType)
        { }

        public DataType DataType { get; set; }
        public ColumnId OutputColumnId { get; }
        public IDatabaseObjectName Name { get; set; }
    }

    /// <summary>
    /// Has no host column, so its output is a new column whose id is derived rather than copied
    /// from the union column.
    /// </summary>
    public class UnionSideOnlyUnionMapping : IUnionSideOnlyUnionMapping
    {
        /// <summary>
        /// Wraps the display name in a new database object name; the other constructor takes a
        /// database name as given.
        /// </summary>
        public UnionSideOnlyUnionMapping(Guid stepId, ColumnId unionColumnId, DisplayName name, DataType unionColumnDataType)
        {
            UnionColumnId = unionColumnId;
            UnionColumnDataType = unionColumnDataType;
            OutputColumnId = GenerateColumnId(unionColumnId, stepId);
            Name = new DatabaseObjectName(name);
        }

        public UnionSideOnlyUnionMapping(Guid stepId, ColumnId unionColumnId, IDatabaseObjectName name, DataType unionColumnDataType)
        {
            UnionColumnId = unionColumnId;
            UnionColumnDataType = unionColumnDataType;
            OutputColumnId = GenerateColumnId(unionColumnId, stepId);
            Name = name;
        }

        /// <summary>
        /// Joins the step id and the union column id with a hyphen, so step g with union column
        /// "amount" gives "g-amount". The same union column used by two steps therefore gets two
        /// distinct output ids.
        /// </summary>
        private static ColumnId GenerateColumnId(ColumnId unionColumnId, Guid stepId)
        {
            return new ColumnId($"{stepId}-{unionColumnId.Value}");
        }

        public ColumnId UnionColumnId { get; }

        public DataType UnionColumnDataType { get; set; }

        public IColumn? GetUnionColumn(IPipelineTableSchema unionPipelineSchema)
        {
            return UnionColumnId.Safe(id => unionPipelineSchema[id]);
        }

        public ColumnId OutputColumnId { get; }

        public IDatabaseObjectName Name { get; set; }
    }

    public abstract partial class UpdatingOutputColumnSettings : IUpdatingOutputColumnSettings
    {
        /// <summary>
        /// Starts from default update options. Both protected constructors here forward to the
        /// constructor that takes options and an id.
        /// </summary>
        protected UpdatingOutputColumnSettings(ColumnId columnId)
            : this(new ColumnUpdateOptions(), columnId)
        { }

        protected UpdatingOutputColumnSettings(DisplayName name, ColumnId columnId)
            : this(CreateColumnUpdateOptionsForName(name), columnId)
        { }

        /// <summary>
        /// Only the display name is set. The nested initializer assigns into the NameUpdateOptions
        /// that ColumnUpdateOptions already holds rather than replacing it, so the data type and
        /// database options stay at their defaults.
        /// </summary>
        private static ColumnUpdateOptions CreateColumnUpdateOptionsForName(DisplayName name)
        {
            return new ColumnUpdateOptions
            {
                NameUpdateOptions =
                {
                    Display = name
                }
            };
        }

        public DisplayName DisplayName { get; set; }
        public DatabaseNameUpdateOptions? DatabaseOptions { get; set; }
        public DataType DataType { get; set; }
        public ColumnId OutputColumnId { get; }

        /// <summary>
        /// A new object is built on every read from the current DataType, DatabaseOptions and
        /// DisplayName. Changing the returned object does not change these settings, and clones
        /// made from it pick up the latest values.
        /// </summary>
        public ColumnUpdateOptions ColumnUpdateOptions =>
            new ColumnUpdateOptions
            {
                DataType = DataType,
                NameUpdateOptions =
                {
                    DatabaseOptions = DatabaseOptions,
                    Display = DisplayName
                }
            };
    }

    /// <summary>
    /// Adds no state to the base class. The options-taking constructor keeps existing name and
    /// data-type options, while the id-only constructor starts from defaults.
    /// </summary>
    public class MappingColumnSettings : UpdatingOutputColumnSettings
    {
        public MappingColumnSettings(ColumnId columnId) : base(columnId)
        {
        }

        public MappingColumnSettings(ColumnUpdateOptions options, ColumnId columnId) : base(options, columnId)
        {
        }
    }

    /// <summary>
    /// Keyed by each item's OutputColumnId, so adding a second item with the same output id throws
    /// ArgumentException from KeyedCollection.
    /// </summary>
    public class ColumnSettingsCollection<TItem> : System.Collections.ObjectModel.KeyedCollection<ColumnId, TItem>
        where TItem : ICommonColumnSettings
    {
        public ColumnSettingsCollection() : base()
        {
        }

        public ColumnSettingsCollection(IEnumerable<TItem> items)
        {
            this.AddRange(items);
        }

        protected override ColumnId GetKeyForItem(TItem item)
        {
            return item.OutputColumnId;
        }
    }
}
