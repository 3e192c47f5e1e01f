/*
 * Keeps a lookup transform's per-column lookup settings in a keyed collection, which callers fill,
 * query and prune by column id.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

public class LookupTransformSettings : IWarehouseTransformSettings
{
    private readonly ColumnSettingsCollection<ILookupSettings> _settings;

    /// <summary>
    /// Starts with an empty collection; entries come later through AddSettings.
    /// </summary>
    public LookupTransformSettings()
    {
        _settings = new ColumnSettingsCollection<ILookupSettings>();
    }

    public LookupTransformSettings(IEnumerable<ILookupSettings> lookupSettings)
    {
        _settings = new ColumnSettingsCollection<ILookupSettings>(lookupSettings);
    }

    /// <summary>
    /// Returns the collection object itself, not a copy, so it reflects later adds and removals.
    /// </summary>
    public IReadOnlyList<ILookupSettings> ColumnSettings => _settings;

    public ILookupSettings GetColumnSettings(ColumnId columnId)
    {
        return _settings.Get(columnId);
    }

    public void AddSettings(ILookupSettings settings)
    {
        _settings.Add(settings);
    }

    public void RemoveSettings(ColumnId outputColumnId)
    {
        _settings.Remove(outputColumnId);
    }
}
