/*
 * Copies per-column data info from the last step of the pipeline that a from-pipeline loader reads
 * from. The target is either the loader's data info or the first step's data info. Each source
 * column is matched to the loader's source schema first by id, then by display name. Source
 * columns that have no match, or that have no data info, are skipped, and the target's existing
 * entries for them stay as they are.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

[SingleInstance(As = [typeof(ISetSourcePipelineCopyDataInfoUpdater)])]
public class SetSourcePipelineCopyDataInfoUpdater : ISetSourcePipelineCopyDataInfoUpdater
{
    public void CopyDataInfoForLoader(IPipeline<IFromPipelineLoader> pipeline)
    {
        CopyDataInfo(pipeline, pipeline.Loader.DataInfo);
    }

    public void CopyDataInfoForInitialStep(IPipeline<IFromPipelineLoader> pipeline)
    {
        CopyDataInfo(pipeline, pipeline.Steps.First().DataInfo);
    }

    private static void CopyDataInfo(IPipeline<IFromPipelineLoader> targetPipeline, IStepDataInfo targetDataInfo)
    {
        var sourcePipeline = targetPipeline.Loader.SourcePipeline.Resolve();
        // The last step's data info describes the source pipeline's output columns.
        var sourceDataInfo = sourcePipeline.Steps.Last().DataInfo;

        foreach (var sourceColumn in sourcePipeline.Schema.Columns)
        {
            var targetColumn = GetMatchingColumnInTargetPipeline(sourceColumn, targetPipeline.Loader.SourceSchema);

            var sourceColumnDataInfo = sourceDataInfo[sourceColumn.Id]; // some steps might remove column data-info
            if (sourceColumnDataInfo is not null && targetColumn is not null)
            {
                targetDataInfo[targetColumn.Id] = sourceColumnDataInfo;
            }
        }
    }

    private static IColumn? GetMatchingColumnInTargetPipeline(IColumn sourceColumn, IPipelineTableSchema targetPipelineSchema)
    {
        // The id match wins. The display name is tried only when the id is absent, so a renamed
        // column with the same id still matches.
        return targetPipelineSchema[sourceColumn.Id] ?? targetPipelineSchema.GetColumnByName(sourceColumn.Name.Display);
    }
}
