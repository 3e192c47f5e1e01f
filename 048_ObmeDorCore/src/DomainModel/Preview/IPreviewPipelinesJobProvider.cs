/*
 * Declares exposing a preview pipelines job; IBootstrappingPreviewPipelinesJob inherits this
 * interface.
 */
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewPipelinesJobProvider
    {
        IPreviewPipelinesJob PreviewPipelinesJob { get; }
    }
}
