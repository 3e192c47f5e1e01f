/*
 * Builds a named pipeline whose loader reads from another existing pipeline. The injected state
 * factory turns the source pipeline into reference state. That state goes into a new loader
 * together with the reference factory and the system-columns provider. The loader's staging schema
 * then seeds an initial mapping step.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Factories {
  internal class FromPipelinePipelineFactory : IFromPipelinePipelineFactory {

        public FromPipelinePipelineFactory(IPipelineFactory pipelineFactory, IPipelineReferenceFactory pipelineReferenceFactory, IPipelineReferenceStateFactory pipelineReferenceStateFactory, ILoaderSystemColumnsProvider loaderSystemColumnsProvider) {
            this.pipelineFactory                = pipelineFactory;
            this.pipelineReferenceFactory       = pipelineReferenceFactory;
            this.pipelineReferenceStateFactory  = pipelineReferenceStateFactory;
            this.loaderSystemColumnsProvider    = loaderSystemColumnsProvider;
        }
        /// <summary>
        /// Every call creates a new loader and loader state. The factory does not keep
        /// sourcePipeline; it only keeps the reference state made from it inside the loader.
        /// </summary>
        public IPipeline<IFromPipelineLoader> CreatePipeline(LocalizableString name, IPipeline sourcePipeline) {
            var loader = new FromPipelineLoader(new FromPipelineLoaderState(this.pipelineReferenceStateFactory.CreateReferenceState(sourcePipeline)), this.pipelineReferenceFactory, this.loaderSystemColumnsProvider);
            // The other two factories start with a pass-through step, but this first step is a
            // mapping step built on the loader's staging schema.
            return new Pipeline<IFromPipelineLoader>(pipelineFactory.CreatePipeline(name, loader, new InitialMappingStepState(DomainObjectNames.InitialStep_Name, loader.StagingSchema)));
        }
        private IPipelineFactory pipelineFactory;
        private ILoaderSystemColumnsProvider loaderSystemColumnsProvider;
        private IPipelineReferenceFactory pipelineReferenceFactory;
        private IPipelineReferenceStateFactory pipelineReferenceStateFactory;

    }
}
