/*
 * Finds the common output step from either an IPipeline or an IPipelineState, and the Maybe result
 * allows it to be absent.
 */
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface ICommonOutputStepProvider
    {
        Maybe<ICommonOutputStep> GetCommonOutputStep(IPipeline pipeline);
        Maybe<CommonOutputStepState> GetCommonOutputStepState(IPipelineState pipeline);
    }
}
