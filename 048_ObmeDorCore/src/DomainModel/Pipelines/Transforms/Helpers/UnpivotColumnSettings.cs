/*
 * Stores, for one input column id, a measure column reference and a wrapped pivot key string,
 * keeping the passed objects without null checks.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    using ObmeDor.Core.Relational;

    public class PivotKeyValue
    {
        public PivotKeyValue(string value)
        {
            this.Value = value;
        }

        public string Value { get; set; }
    }

    public class UnpivotColumnSettings
    {
        public UnpivotColumnSettings(
            ColumnId inputColumnId,
            UnpivotMeasureColumnReference measureColumn,
            PivotKeyValue pivotKeyValue)
        {
            this.InputColumnId = inputColumnId;
            this.PivotKeyValue = pivotKeyValue;
            this.MeasureColumn = measureColumn;
        }

        public ColumnId InputColumnId { get; }

        public PivotKeyValue PivotKeyValue { get; }

        /// <summary>
        /// Only the measure column can be reassigned; the input id and key reference are fixed,
        /// although the key's Value stays settable.
        /// </summary>
        public UnpivotMeasureColumnReference MeasureColumn { get; set; }
    }
}
