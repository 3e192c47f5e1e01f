/*
 * Takes a pipeline and synchronously returns a PipelineCubeObjectCollection for it.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.Helper.CubeObjects
{
    public interface IPipelineCubeObjects
    {
        PipelineCubeObjectCollection CubeObjectsCreatedByPipeline(IPipeline pipeline);
    }
}
