/*
 * Declares creating a combined preview-and-profile job for one column of one step in a pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewAndProfileStepColumnJobFactory
    {
        IPreviewAndProfileStepColumnJob CreateJob(IPipeline pipeline, System.Guid stepId, ColumnId columnId);
    }
}
