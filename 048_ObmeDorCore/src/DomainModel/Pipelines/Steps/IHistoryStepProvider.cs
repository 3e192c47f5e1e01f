/*
 * Gets the history step from a pipeline as IHistoryStep, or from a pipeline state as state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IHistoryStepProvider
    {
        IHistoryStep GetHistoryStep(IPipeline pipeline);
        HistoryStepState GetHistoryStep(IPipelineState pipelineState);
    }
}
