/*
 * Contract for deciding whether a pipeline step may be configured.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface IIsConfigurableStepJudge
    {
        bool IsConfigurableStep(Steps.IStep step);
    }
}
