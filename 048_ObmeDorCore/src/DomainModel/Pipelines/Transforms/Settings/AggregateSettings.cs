/*
 * Holds an aggregation transform's settings: optional primary-key and row-count column settings, a
 * template, and a collection of per-column aggregation settings that callers add, look up and
 * remove by column id. The parameterless constructor creates a new collection and sets the default
 * template, leaving both optional settings null. The other constructor sets every part from its
 * arguments.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings {
    public class AggregateSettings : IWarehouseTransformSettings {
        private readonly ColumnSettingsCollection<AggregationColumnSettings> _settings;
        public PrimaryKeyAggregationColumnSettings PrimaryKeySettings { get; set; }
        public RowCountAggregationColumnSettings RowCountSettings { get; set; }

        public AggregateSettings() {
            _settings = new ColumnSettingsCollection<AggregationColumnSettings>();
            Template = AggregationTemplate.Default;
        }
        
        public AggregateSettings(PrimaryKeyAggregationColumnSettings primaryKeySettings, RowCountAggregationColumnSettings rowCountSettings, IEnumerable<AggregationColumnSettings> aggregations, 
            AggregationTemplate template) {
                
            PrimaryKeySettings = primaryKeySettings;
            RowCountSettings = rowCountSettings;
            _settings = new ColumnSettingsCollection<AggregationColumnSettings>(aggregations);
            Template = template;
        }
        
        public AggregationTemplate Template { get; set; }
        
        /// <summary>
        /// Exposes the live collection rather than a snapshot, so later AddSettings or
        /// RemoveSettings calls show through it.
        /// </summary>
        public IReadOnlyList<AggregationColumnSettings> ColumnSettings => _settings;

        public AggregationColumnSettings GetColumnSettings(ColumnId columnId) => _settings.Get(columnId);

        public void AddSettings(AggregationColumnSettings settings) {
            _settings.Add(settings);
        }

        public void RemoveSettings(ColumnId columnId) {
            _settings.Remove(columnId);
        }
        
        /// <summary>
        /// Removes each id in turn through the single-id overload.
        /// </summary>
        public void RemoveSettings(IEnumerable<ColumnId> columnIds) {
            columnIds.ForEach(RemoveSettings);
        }
        
        /// <summary>
        /// Nulls the primary-key and row-count settings and empties the column collection, but
        /// leaves Template as it was.
        /// </summary>
        public void ClearSettings() {
            PrimaryKeySettings = null;
            RowCountSettings = null;
            _settings.Clear();
        }        
    }
}
