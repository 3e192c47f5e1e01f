/*
 * Builds a named pipeline fed by a data-entry loader. Each call creates a new loader with fresh
 * loader state, and that loader's staging schema seeds the pipeline's initial pass-through step.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Factories {
    internal class FromDataEntryPipelineFactory : IFromDataEntryPipelineFactory {
        public FromDataEntryPipelineFactory(IPipelineFactory pipelineFactory, IFromDataEntryStagingSchemaTransformer stagingSchemaTransformer) {
            this.pipelineFactory = pipelineFactory;
            this.stagingSchemaTransformer = stagingSchemaTransformer;
        }

        public IPipeline<IFromDataEntryLoader> CreatePipeline(LocalizableString name) {
            var loader = new FromDataEntryLoader(new FromDataEntryLoaderState(), this.stagingSchemaTransformer);
            // The initial step is given loader.StagingSchema, so the loader has to be built before
            // the step. The untyped pipeline from the injected factory is then wrapped in a typed
            // Pipeline.
            return new Pipeline<IFromDataEntryLoader>(pipelineFactory.CreatePipeline(name, loader, new InitialPassThroughStepState(DomainObjectNames.InitialStep_Name, loader.StagingSchema)));
        }

        private IPipelineFactory pipelineFactory;
        private IFromDataEntryStagingSchemaTransformer stagingSchemaTransformer;

    }
}
