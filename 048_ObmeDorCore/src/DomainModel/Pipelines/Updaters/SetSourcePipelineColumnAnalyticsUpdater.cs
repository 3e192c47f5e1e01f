/*
 * Copies column analytics from a source pipeline into a target pipeline for the columns the
 * target's loader exposes. Each column in the source pipeline's schema is matched in the target
 * loader's source schema. Matched columns that already have analytics in the target keep them.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  [SingleInstance(As = new[] { typeof(ISetSourcePipelineColumnAnalyticsUpdater) })]
  public class SetSourcePipelineColumnAnalyticsUpdater : ISetSourcePipelineColumnAnalyticsUpdater
  {
    public void CopyAllColumnAnalytics(IPipeline sourcePipeline, IPipeline targetPipeline)
    {
      IPipelineAnalytics targetPipelineAnalytics = targetPipeline.Analytics;
      ILoader loader = targetPipeline.Loader;
      IPipelineTableSchema pipelineTableSchema = sourcePipeline.Schema;
      IPipelineAnalytics sourcePipelineAnalytics = sourcePipeline.Analytics;
      foreach (IColumn column in pipelineTableSchema.Columns)
      {
        IColumn? matchingTargetPipelineColumn = GetMatchingColumnInTargetPipeline(loader.SourceSchema, column);

        if (matchingTargetPipelineColumn != null &&
            !targetPipelineAnalytics.ColumnAnalytics.ContainsKey(matchingTargetPipelineColumn.Id))
        {
          // A clone is stored, so the two pipelines do not share one analytics object. If the
          // source has no analytics for the column, the target entry is set to null.
          targetPipelineAnalytics[matchingTargetPipelineColumn.Id] =
            sourcePipelineAnalytics.ColumnAnalytics.TryGetValue(column.Id, out IColumnAnalytics? analytics)
              ? analytics.Clone()
              : null;
        }
      }
    }

    // A match by id wins, and the display-name lookup is only a fallback. For example, a target
    // column with a different id but the same display name still matches.
    private static IColumn? GetMatchingColumnInTargetPipeline(IPipelineTableSchema targetPipelineSchema,
                                                              IColumn column) =>
      targetPipelineSchema[column.Id] ?? targetPipelineSchema.GetColumnByName(column.Name.Display);
  }
}
