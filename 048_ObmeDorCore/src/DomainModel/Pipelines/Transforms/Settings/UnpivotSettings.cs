/*
 * Holds an unpivot transform's settings as four groups: unpivot columns keyed by their input
 * column id, pass-through and measure column collections, and one pivot column setting. Each group
 * has its own add, get or remove methods, and the enumerable properties read the live collections,
 * so callers see later edits. Without arguments the collections are new and the pivot column is
 * named by DefaultPivotColumnDisplayName.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings {
    public class UnpivotSettings : IWarehouseTransformSettings {
        internal static readonly DisplayName DefaultPivotColumnDisplayName = new("Pivot column");
        
        public UnpivotSettings() {
        }
        
        /// <summary>
        /// Chains to this() first, then replaces the default pivot setting and fills the three
        /// collections from the given sequences.
        /// </summary>
        public UnpivotSettings([InstantHandle] IEnumerable<UnpivotColumnSettings> unpivotColumnSettings, UnpivotPivotColumnSettings pivotColumnSettings, 
            [InstantHandle] IEnumerable<UnpivotMeasureColumnSettings> measureColumnSettings, [InstantHandle] IEnumerable<UnpivotPassThroughColumnSettings> passThroughColumnSettings) : this() {
            
            // A readonly field may still be assigned in a constructor; this replaces the default
            // made by the field initializer, which ran before this body.
            _pivotColumnSettings = pivotColumnSettings;
            _passThroughColumnSettings.AddRange(passThroughColumnSettings);
            _measureColumnSettings.AddRange(measureColumnSettings);
            _unpivotColumnSettings.AddRange(unpivotColumnSettings);
        }
        
        private readonly UnpivotColumnSettingsCollection _unpivotColumnSettings = new UnpivotColumnSettingsCollection();
        public IEnumerable<UnpivotColumnSettings> UnpivotColumnSettings => _unpivotColumnSettings;
        
        private readonly ColumnSettingsCollection<UnpivotPassThroughColumnSettings> _passThroughColumnSettings = new ColumnSettingsCollection<UnpivotPassThroughColumnSettings>();
        public IEnumerable<UnpivotPassThroughColumnSettings> PassThroughColumnSettings => _passThroughColumnSettings;
        
        private readonly ColumnSettingsCollection<UnpivotMeasureColumnSettings> _measureColumnSettings = new ColumnSettingsCollection<UnpivotMeasureColumnSettings>();
        public IEnumerable<UnpivotMeasureColumnSettings> MeasureColumnSettings => _measureColumnSettings;
        
        /// <summary>
        /// Default pivot setting kept by the parameterless constructor; the other constructor
        /// overwrites it with its argument.
        /// </summary>
        private readonly UnpivotPivotColumnSettings _pivotColumnSettings = new(DefaultPivotColumnDisplayName);
        public UnpivotPivotColumnSettings PivotColumnSettings => _pivotColumnSettings;

        public void AddUnpivot(UnpivotColumnSettings settings) {
            // KeyedCollection rejects a second entry with the same InputColumnId by throwing
            // ArgumentException.
            _unpivotColumnSettings.Add(settings);
        }

        public void RemoveUnpivot(ColumnId columnId) {
            _unpivotColumnSettings.Remove(columnId);
        }
        
        public void RemoveUnpivot(IEnumerable<ColumnId> columnIds) {
            // The lambda wraps the key overload of Remove, whose bool result is dropped, so ids
            // with no matching entry are skipped without error.
            columnIds.ForEach(id => _unpivotColumnSettings.Remove(id));
        }

        public UnpivotPassThroughColumnSettings GetPassThroughColumnSettings(ColumnId columnId) {
            return _passThroughColumnSettings.Get(columnId);
        }
        
        /// <summary>
        /// AddSettings is overloaded by parameter type, so the static type of the argument decides
        /// whether it lands in the pass-through or the measure collection.
        /// </summary>
        public void AddSettings(UnpivotPassThroughColumnSettings settings) {
            _passThroughColumnSettings.Add(settings);
        }

        public void RemovePassThroughSettings(ColumnId columnId) {
            _passThroughColumnSettings.Remove(columnId);
        }
        
        public void RemovePassThroughSettings(IEnumerable<ColumnId> columnIds) {
            columnIds.ForEach(RemovePassThroughSettings);
        }

        public UnpivotMeasureColumnSettings GetMeasureColumnSettings(ColumnId columnId) {
            return _measureColumnSettings.Get(columnId);
        }
        
        public void AddSettings(UnpivotMeasureColumnSettings settings) {
            _measureColumnSettings.Add(settings);
        }

        public void RemoveMeasureSettings(ColumnId columnId) {
            _measureColumnSettings.Remove(columnId);
        }
        
        public void RemoveMeasureSettings(IEnumerable<ColumnId> columnIds) {
            columnIds.ForEach(RemoveMeasureSettings);
        }        
        
        /// <summary>
        /// Keys each unpivot setting by its input column, which lets RemoveUnpivot find entries by
        /// ColumnId.
        /// </summary>
        private class UnpivotColumnSettingsCollection : KeyedCollection<ColumnId, UnpivotColumnSettings> {
            protected override ColumnId GetKeyForItem(UnpivotColumnSettings item) {
                return item.InputColumnId;
            }
        }
    }
}
