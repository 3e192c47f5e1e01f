/*
 * Configures a step's state in the context of its pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IStepConfigurator
    {
        void ConfigureStep(IPipeline pipeline, IStepState step);
    }
}
