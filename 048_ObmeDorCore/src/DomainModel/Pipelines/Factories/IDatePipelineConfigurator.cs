/*
 * Applies configuration to an existing pipeline typed to an IFromDateSettingsLoader and returns
 * nothing.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories
{
    using Loaders;

    public interface IDatePipelineConfigurator
    {
        void ConfigurePipeline(IPipeline<IFromDateSettingsLoader> pipeline);
    }
}
