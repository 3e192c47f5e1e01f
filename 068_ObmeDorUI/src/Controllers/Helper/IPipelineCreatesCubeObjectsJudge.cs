/*
 * Decides, as a boolean, whether a pipeline creates cube objects, given a
 * LegacyPipelineCubeObjects value.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IPipelineCreatesCubeObjectsJudge
    {
        bool PipelineCreatesCubeObjects(IPipeline pipeline, LegacyPipelineCubeObjects cubeObjects);
    }
}
