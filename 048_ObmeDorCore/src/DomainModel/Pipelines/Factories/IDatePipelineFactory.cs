/*
 * Creates a pipeline typed to an IFromDateSettingsLoader from a localizable name and the
 * DateSettings passed in.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories
{
    using GarmeFen.Core.Localization;
    using Date;
    using Loaders;

    public interface IDatePipelineFactory
    {
        IPipeline<IFromDateSettingsLoader> CreatePipeline(
            LocalizableString name,
            DateSettings dateSettings);
    }
}
