/*
 * Holds a history transform's per-column tracking settings in a keyed collection, alongside five
 * fixed settings objects for the revision, revision start, revision end, is-current and duration
 * columns. Callers add, look up and remove tracking entries by column id. The five fixed settings
 * are assigned once at construction and have no setters, so they cannot be swapped for other
 * instances afterwards.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

public class HistorySettings : IWarehouseTransformSettings
{
    private readonly ColumnSettingsCollection<HistoryColumnSettings> _settings;

    public HistorySettings(
        IEnumerable<HistoryColumnSettings> trackingTypes,
        RevisionColumnSettings revisionColumnSettings,
        RevisionStartColumnSettings revisionStartColumnSettings,
        RevisionEndColumnSettings revisionEndColumnSettings,
        IsCurrentColumnSettings isCurrentColumnSettings,
        DurationColumnSettings durationColumnSettings)
    {
        _settings = new ColumnSettingsCollection<HistoryColumnSettings>(trackingTypes);
        RevisionColumnSettings = revisionColumnSettings;
        RevisionStartColumnSettings = revisionStartColumnSettings;
        RevisionEndColumnSettings = revisionEndColumnSettings;
        IsCurrentColumnSettings = isCurrentColumnSettings;
        DurationColumnSettings = durationColumnSettings;
    }

    /// <summary>
    /// Fills in the five fixed settings with fresh defaults. Duration comes from its CreateDefault
    /// factory, and the other four come from their parameterless constructors.
    /// </summary>
    public HistorySettings(IEnumerable<HistoryColumnSettings> trackingTypes) :
        this(trackingTypes, new RevisionColumnSettings(), new RevisionStartColumnSettings(), new RevisionEndColumnSettings(), new IsCurrentColumnSettings(), DurationColumnSettings.CreateDefault())
    {
    }

    public RevisionColumnSettings RevisionColumnSettings { get; }
    public RevisionStartColumnSettings RevisionStartColumnSettings { get; }
    public RevisionEndColumnSettings RevisionEndColumnSettings { get; }
    public IsCurrentColumnSettings IsCurrentColumnSettings { get; }
    public DurationColumnSettings DurationColumnSettings { get; }

    /// <summary>
    /// Returns the collection object itself rather than a copy. C# forbids user-defined conversions
    /// to interfaces, so this is a reference conversion. The list therefore shows later AddSettings
    /// and RemoveSettings calls.
    /// </summary>
    public IReadOnlyList<HistoryColumnSettings> ColumnTrackingTypes => _settings;

    public HistoryColumnSettings GetSettings(ColumnId id)
    {
        return _settings.Get(id);
    }

    public void AddSettings(HistoryColumnSettings columnSettings)
    {
        _settings.Add(columnSettings);
    }

    public void RemoveSettings(ColumnId id)
    {
        _settings.Remove(id);
    }
}
