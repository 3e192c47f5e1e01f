/*
 * Holds the per-column mapping settings of a mapping transform in a collection looked up by column
 * id, and exposes reads, additions and removals over it. Removing by column id clears both the
 * entry found under that id and every entry whose output column is that id. Removing a batch of
 * ids applies that same two-step removal to each id in turn.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public class ColumnMappingTransformSettings : IMappingTransformSettings, IWarehouseTransformSettings
    {
        private readonly ColumnSettingsCollection<MappingColumnSettings> _settings;

        public ColumnMappingTransformSettings()
        {
            _settings = new ColumnSettingsCollection<MappingColumnSettings>();
        }

        public ColumnMappingTransformSettings(IEnumerable<MappingColumnSettings> mappings)
        {
            _settings = new ColumnSettingsCollection<MappingColumnSettings>(mappings);
        }

        [NotNull]
        public IReadOnlyList<MappingColumnSettings> ColumnSettings => _settings;

        [CanBeNull]
        public ColumnUpdateOptions GetColumnUpdateOptions(ColumnId columnId)
        {
            // Gives null when no setting exists for the column, because the null-conditional stops
            // before reading the options.
            return GetColumnSettings(columnId)?.ColumnUpdateOptions;
        }

        [CanBeNull]
        public MappingColumnSettings GetColumnSettings(ColumnId columnId)
        {
            return _settings.Get(columnId);
        }

        public void AddSettings(MappingColumnSettings settings)
        {
            _settings.Add(settings);
        }

        public void RemoveSettings(MappingColumnSettings settings)
        {
            _settings.Remove(settings);
        }

        /// <summary>
        /// Two passes: for example, removing column C drops the setting found under C and also any
        /// mapping whose OutputColumnId is C.
        /// </summary>
        public void RemoveSettings(ColumnId columnId)
        {
            _settings.Remove(columnId);
            _settings.RemoveAll(s => s.OutputColumnId == columnId);
        }

        public void RemoveSettings(IEnumerable<ColumnId> columnIds)
        {
            columnIds.ForEach(RemoveSettings);
        }
    }
}
