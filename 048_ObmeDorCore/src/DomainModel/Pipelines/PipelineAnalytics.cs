/*
 * Collects the analytics settings of one pipeline: dimension and measure-group settings,
 * per-column analytics in a concurrent dictionary, tabular DAX measure analytics and the primary
 * key reference. The dimension and measure-group properties pass straight through to the two owned
 * objects. Key handling is split across two places: the primary key reference lives here, while
 * the additional keys are stored on the primary key column's attribute analytics. For that reason,
 * AddKey and RemoveKey need a primary key to be set first, by SetKeys or SetPrimaryKeyColumn.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class PipelineAnalytics : IPipelineAnalytics
{
    /// <summary>
    /// Starts with no primary key and with empty column and tabular dictionaries, from the field
    /// initializers.
    /// </summary>
    public PipelineAnalytics(IPipelineName pipelineName)
    {
        DimensionAnalytics = new DimensionAnalytics();
        MeasureGroupAnalytics = new MeasureGroupAnalytics(pipelineName);
    }

    /// <summary>
    /// This exists solely for JSON -> object deserialization purposes.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public PipelineAnalytics(IDimensionAnalytics dimensionAnalytics, IMeasureGroupAnalytics measureGroupAnalytics,
        IDictionary<ColumnId, IColumnAnalytics> columnAnalytics, ILocalColumnReference primaryKeyReference,
        IDictionary<DaxMeasureId, ITabularDaxMeasureAnalytics> tabularAnalytics)
    {
        DimensionAnalytics = dimensionAnalytics;
        MeasureGroupAnalytics = measureGroupAnalytics;
        PrimaryKeyColumnReference = primaryKeyReference;
        // The ConcurrentDictionary constructor copies the entries, so later changes to the passed
        // dictionaries do not show up here.
        _columnAnalytics = new ConcurrentDictionary<ColumnId, IColumnAnalytics>(columnAnalytics);
        _tabularAnalytics = new ConcurrentDictionary<DaxMeasureId, ITabularDaxMeasureAnalytics>(tabularAnalytics);
    }

    public IDimensionAnalytics DimensionAnalytics { get; }

    public bool DimensionEnabled
    {
        get => DimensionAnalytics.Enabled;
        set => DimensionAnalytics.Enabled = value;
    }

    public AnalyticsDimensionType DimensionType
    {
        get => DimensionAnalytics.DimensionType;
        set => DimensionAnalytics.DimensionType = value;
    }

    /// <summary>
    /// ToArray gives a snapshot, so adding to or removing from the result leaves the hierarchies
    /// unchanged.
    /// </summary>
    public IReadOnlyList<IHierarchyAnalytics> DimensionHierarchies => DimensionAnalytics.Hierarchies.ToArray();

    public void AddHierarchy(IHierarchyAnalytics hierarchy)
    {
        DimensionAnalytics.Hierarchies.Add(hierarchy);
    }

    public void RemoveHierarchy(HierarchyId hierarchyId)
    {
        DimensionAnalytics.Hierarchies.RemoveAll(h => h.Id == hierarchyId);
    }

    public bool MeasureGroupEnabled
    {
        get => MeasureGroupAnalytics.Enabled;
        set => MeasureGroupAnalytics.Enabled = value;
    }

    public bool CountMeasureEnabled
    {
        get => MeasureGroupAnalytics.CountMeasureEnabled;
        set => MeasureGroupAnalytics.CountMeasureEnabled = value;
    }

    public LocalizableString CountMeasureName => MeasureGroupAnalytics.CountMeasureName;

    public IColumnAnalytics this[ColumnId columnId]
    {
        // Reading a column that has no entry adds an empty ColumnAnalytics and returns it, so
        // reads grow the dictionary. For example, on an empty dictionary, this[c] leaves one
        // entry, for c.
        get => _columnAnalytics.GetOrAdd(columnId, new ColumnAnalytics());
        [param: AllowNull]
        set
        {
            if (value == null)
            {
                // Null removes the entry, and the next read of that column creates a fresh, empty
                // one.
                _columnAnalytics.TryRemove(columnId, out _);
            }
            else
            {
                _columnAnalytics[columnId] = value;
            }
        }
    }

    public IMeasureGroupAnalytics MeasureGroupAnalytics { get; }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so callers' edits change this object.
    /// </summary>
    public IDictionary<ColumnId, IColumnAnalytics> ColumnAnalytics => _columnAnalytics;
    public IDictionary<DaxMeasureId, ITabularDaxMeasureAnalytics> TabularAnalytics => _tabularAnalytics;

    public void ClearKeys()
    {
        // With no primary key column there are no stored additional keys to clear, so only the
        // reference is reset.
        if (PrimaryKeyColumnReference?.ColumnId == null)
        {
            PrimaryKeyColumnReference = null;
            return;
        }

        this[PrimaryKeyColumnReference.ColumnId].AttributeAnalytics.ClearAdditionalKeyColumns();
        PrimaryKeyColumnReference = null;
    }

    public void AddKey(ILocalColumnReference additionalKey)
    {
        if (PrimaryKeyColumnReference?.ColumnId == null)
        {
            throw new InvalidOperationException("Cannot add key unless a primary key is already set");
        }

        this[PrimaryKeyColumnReference.ColumnId].AttributeAnalytics.AddAdditionalKeyColumn(additionalKey);
    }

    public void RemoveKey(ColumnId columnId)
    {
        if (PrimaryKeyColumnReference?.ColumnId == null)
        {
            throw new InvalidOperationException("Cannot remove key unless a primary key is already set");
        }

        this[PrimaryKeyColumnReference.ColumnId].AttributeAnalytics.RemoveAdditionalKeyColumn(columnId);
    }

    public void SetKeys(ILocalColumnReference primaryKeyReference, IEnumerable<ILocalColumnReference> additionalKeys)
    {
        if (primaryKeyReference.ColumnId == null)
        {
            throw new ArgumentNullException(nameof(primaryKeyReference), "Cannot set primary key with additional keys to null");
        }

        PrimaryKeyColumnReference = primaryKeyReference;

        var attributeAnalytics = this[primaryKeyReference.ColumnId].AttributeAnalytics;
        // Clearing first makes the additional keys exactly the given list: stored [B] followed by
        // SetKeys(A, [C, D]) leaves [C, D].
        attributeAnalytics.ClearAdditionalKeyColumns();
        additionalKeys.ForEach(attributeAnalytics.AddAdditionalKeyColumn);
    }

    public ILocalColumnReference? PrimaryKeyColumnReference { get; private set; }
    public ColumnId? PrimaryKeyColumnId => PrimaryKeyColumnReference?.ColumnId;
    public IReadOnlyList<ColumnId> Keys
    {
        get
        {
            // Lists the primary key first and then the additional keys: primary A with additional
            // B and C gives [A, B, C]. It returns an empty list when no primary key is set.
            if (PrimaryKeyColumnReference?.ColumnId is not ColumnId columnId)
            {
                return Array.Empty<ColumnId>();
            }

            var columns = new List<ColumnId> { columnId };
            columns.AddRange(AdditionalKeys.Select(c => c.ColumnId));

            return columns.AsReadOnly();
        }
    }

    public IEnumerable<ILocalColumnReference> AdditionalKeys
    {
        get
        {
            if (PrimaryKeyColumnId == null)
            {
                return [];
            }

            // Additional keys are read from whichever column is primary now, and reading adds an
            // entry for that column if it has none.
            var analytics = this[PrimaryKeyColumnId];
            var additionalKeyColumns = analytics.AttributeAnalytics.AdditionalKeyColumns;
            return additionalKeyColumns;
        }
    }

    public void SetPrimaryKeyColumn(ILocalColumnReference column)
    {
        // Sets only the reference, so additional keys stored under an earlier primary column are
        // not carried over and are no longer returned by Keys.
        PrimaryKeyColumnReference = column;
    }


    public bool IsKey(ColumnId columnId)
    {
        // Builds the full key list on each call, so the primary key and every additional key
        // count.
        return Keys.Contains(columnId);
    }

    private readonly ConcurrentDictionary<ColumnId, IColumnAnalytics> _columnAnalytics = new();
    private readonly ConcurrentDictionary<DaxMeasureId, ITabularDaxMeasureAnalytics> _tabularAnalytics = new();
}
