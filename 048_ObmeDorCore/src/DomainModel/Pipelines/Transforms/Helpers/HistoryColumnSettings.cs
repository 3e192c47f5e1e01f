/*
 * Settings for a history output column that is updated rather than created: the update options and
 * column id go to the base class, and a tracking type is added on top.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public class HistoryColumnSettings : UpdatingOutputColumnSettings
    {
        public HistoryColumnSettings(
            ColumnId columnId,
            ColumnTrackingType columnTrackingType,
            ColumnUpdateOptions options)
            : base(options, columnId)
        {
            this.ColumnTrackingType = columnTrackingType;
        }

        /// <summary>
        /// Without explicit options, this passes ColumnUpdateOptions wrapping a
        /// DatabaseObjectNameUpdateOptions with no members set.
        /// </summary>
        public HistoryColumnSettings(
            ColumnId columnId,
            ColumnTrackingType columnTrackingType) : this(
            columnId,
            columnTrackingType,
            new ColumnUpdateOptions(new DatabaseObjectNameUpdateOptions()))
        {

        }

        public ColumnTrackingType ColumnTrackingType { get; set; }
    }
}
