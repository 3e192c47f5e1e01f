/*
 * Copies one column's analytics onto another column within a pipeline.
 */
using Pelvazo.Collections;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new[] {typeof (IMapColumnAnalyticsUpdater)})]
    public class MapColumnAnalyticsUpdater : IMapColumnAnalyticsUpdater
    {
        public void CloneToColumn(IPipeline pipeline, ColumnId sourceId, ColumnId destinationId)
        {
            // When the source has no analytics, ?. yields null and the destination entry is set to
            // null.
            pipeline.Analytics[destinationId] = pipeline.Analytics.ColumnAnalytics.Get(sourceId)?.Clone();
        }
    }
}
