using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

[SingleInstance(As = [typeof(IFromPipelinePipelineFirstStepUpdater)])]
public class FromPipelinePipelineFirstStepUpdater : IFromPipelinePipelineFirstStepUpdater
{
    private readonly ISetSourcePipelineCopyDataInfoUpdater setSourcePipelineCopyDataInfoUpdater;
    private readonly ISetSourcePipelineSchemaUpdater setSourcePipelineSchemaUpdater;

    public FromPipelinePipelineFirstStepUpdater(
        ISetSourcePipelineCopyDataInfoUpdater setSourcePipelineCopyDataInfoUpdater,
        ISetSourcePipelineSchemaUpdater setSourcePipelineSchemaUpdater)
    {
        this.setSourcePipelineCopyDataInfoUpdater = setSourcePipelineCopyDataInfoUpdater;
        this.setSourcePipelineSchemaUpdater = setSourcePipelineSchemaUpdater;
    }

    /// <summary>
    /// A pipeline without steps is left untouched, not even its schema is refreshed.
    /// </summary>
    public void UpdateInitialStep(IPipeline<IFromPipelineLoader> pipeline)
    {
        pipeline.Steps.FirstOrNone()
            .Do(initialStep => { UpdateStep(initialStep, pipeline); });
    }

    private void UpdateStep(IStep initialStep, IPipeline<IFromPipelineLoader> pipeline)
    {
        // The schema is only refreshed and data info only copied when the initial step has no filter, as explained below.
        if (!initialStep.FilterSettings.HasSettings)
        {
            // Our Filter Condition UI doesn't use the source step schema. If we were to update the schema, and the filter refers to
            // a column that the initial step does not contain, the UI breaks. This creates a problem here for Lookup within a pipeline.
            // The Lookup UI requires all columns from the source pipeline. The Lookup's Filter Condition has the effect that the UI won't load.
            UpdateSchema(pipeline);
            CopyDataInfo(pipeline);
        }
    }

    private void UpdateSchema(IPipeline pipeline)
    {
        setSourcePipelineSchemaUpdater.UpdateSchema(pipeline);
    }

    private void CopyDataInfo(IPipeline<IFromPipelineLoader> pipeline)
    {
        setSourcePipelineCopyDataInfoUpdater.CopyDataInfoForInitialStep(pipeline);
    }
}
