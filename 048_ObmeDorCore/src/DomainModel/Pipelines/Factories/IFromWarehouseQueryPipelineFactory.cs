/*
 * Creates a pipeline typed to an IFromWarehouseQueryLoader, taking only a localizable name.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories
{
    using GarmeFen.Core.Localization;
    using Loaders;

    public interface IFromWarehouseQueryPipelineFactory
    {
        IPipeline<IFromWarehouseQueryLoader> CreatePipeline(LocalizableString name);
    }
}
