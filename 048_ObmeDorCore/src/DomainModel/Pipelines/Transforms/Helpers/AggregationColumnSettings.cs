/*
 * Holds the aggregation type for one column, together with the update options it passes to the
 * updating output column base.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    using ObmeDor.Core.Relational;

    public class AggregationColumnSettings : UpdatingOutputColumnSettings
    {
        public AggregationColumnSettings(ColumnId columnId, ColumnAggregationType columnAggregationType, ColumnUpdateOptions options)
            : base(options, columnId)
        {
            this.ColumnAggregationType = columnAggregationType;
        }

        /// <summary>
        /// Passes a newly built default ColumnUpdateOptions, so no two instances made this way
        /// share one options object.
        /// </summary>
        public AggregationColumnSettings(ColumnId columnId, ColumnAggregationType columnAggregationType)
            : this(columnId, columnAggregationType, new ColumnUpdateOptions())
        {
        }

        public ColumnAggregationType ColumnAggregationType { get; set; }
    }
}
