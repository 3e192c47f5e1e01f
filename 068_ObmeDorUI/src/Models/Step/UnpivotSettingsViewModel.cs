/*
 * Shows one unpivot column's settings to the view. Ids and the measure name are read from the
 * wrapped settings on each access, and PivotKeyValue is both read and written there.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.UI.Models.Step
{
    [UsedInTypeScript]
    public class UnpivotSettingsViewModel
    {
        private readonly UnpivotColumnSettings unpivotColumnSettings;

        public UnpivotSettingsViewModel(UnpivotColumnSettings unpivotColumnSettings)
        {
            this.unpivotColumnSettings = unpivotColumnSettings;
        }

        public string InputColumnId => unpivotColumnSettings.InputColumnId.Value;

        public string MeasureColumnId => unpivotColumnSettings.MeasureColumn.ColumnId.Value;

        public string MeasureColumnName => unpivotColumnSettings.MeasureColumn.Name;

        /// <summary>
        /// The setter writes into the wrapped settings' PivotKeyValue, not into a field of this
        /// class.
        /// </summary>
        public string PivotKeyValue { get => unpivotColumnSettings.PivotKeyValue.Value; set => unpivotColumnSettings.PivotKeyValue.Value = value; }
    }
}
