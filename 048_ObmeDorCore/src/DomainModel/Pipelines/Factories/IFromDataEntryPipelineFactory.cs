/*
 * Creates a pipeline typed to an IFromDataEntryLoader, taking only a localizable name.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories
{
    using GarmeFen.Core.Localization;
    using Loaders;

    public interface IFromDataEntryPipelineFactory
    {
        IPipeline<IFromDataEntryLoader> CreatePipeline(LocalizableString name);
    }
}
