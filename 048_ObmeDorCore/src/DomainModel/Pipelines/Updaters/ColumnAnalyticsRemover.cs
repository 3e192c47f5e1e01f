/*
 * Clears per-column analytics on a pipeline by setting each given column's analytics entry to
 * null. Autofac registers it as a single shared instance.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  [SingleInstance(As = new[] { typeof(IColumnAnalyticsRemover) })]
  public class ColumnAnalyticsRemover : IColumnAnalyticsRemover
  {
    public void RemoveColumnAnalytics(IPipeline pipeline, IEnumerable<ColumnId> columnIds)
    {
      IPipelineAnalytics analytics = pipeline.Analytics;
      columnIds.ForEach(c => analytics[c] = null);
    }
  }
}
