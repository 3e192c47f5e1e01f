/*
 * Declares resolving the IPreviewContext to use for a given pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewContextProvider
    {
        IPreviewContext GetPreviewContext(IPipeline pipeline);
    }
}
