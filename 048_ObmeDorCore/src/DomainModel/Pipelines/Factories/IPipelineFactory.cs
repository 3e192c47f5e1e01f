/*
 * Internal factory that builds an untyped pipeline from a localizable name, an already created
 * loader and an initial step state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories
{
    using GarmeFen.Core.Localization;
    using Loaders;
    using Steps;

    internal interface IPipelineFactory
    {
        IPipeline CreatePipeline(
            LocalizableString name,
            ILoader loader,
            IStepState initialStep);
    }
}
