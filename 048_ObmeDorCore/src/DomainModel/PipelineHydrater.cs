/*
 * Builds a live pipeline from stored pipeline state. It forwards the state, every injected
 * hydrater and provider, and the factories supplied by the caller into the Pipeline constructor,
 * which takes fifteen arguments. Nothing here inspects the state or chooses between kinds of
 * pipeline. Hydraters and providers are fixed at construction. The reference factories, the
 * template reference hydrater and the warehouse reporting provider can change with each call.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// Registered as one container-wide instance behind IPipelineHydrater, so all pipelines it
    /// builds share the same injected services.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPipelineHydrater) })]
    public class PipelineHydrater : IPipelineHydrater
    {
        private readonly ILoaderHydrater loaderHydrater;
                                          
        private readonly IStepHydrater stepHydrater;

        private readonly ICubeRelationshipHydrater cubeRelationshipHydrater;

        private readonly IFlexibleRelationshipHydrater flexibleRelationshipHydrater;

        private readonly IManyToManyRelationshipHydrater manyToManyRelationshipHydrater;

        private readonly IDataScriptsProvider dataScriptsProvider;

        private readonly IPipelineDependenciesProvider pipelineDependenciesProvider;

        private readonly IReferenceRelationshipHydrater referenceRelationshipHydrater;

        // Injected as the concrete class rather than an interface, so the container must be able
        // to resolve that class itself.
        private DerivedMaterializationModeProvider derivedMaterializationModeProvider;

        public PipelineHydrater(ILoaderHydrater loaderHydrater, IStepHydrater stepHydrater, ICubeRelationshipHydrater cubeRelationshipHydrater, IFlexibleRelationshipHydrater flexibleRelationshipHydrater, IManyToManyRelationshipHydrater manyToManyRelationshipHydrater, IDataScriptsProvider dataScriptsProvider, IPipelineDependenciesProvider pipelineDependenciesProvider, IReferenceRelationshipHydrater referenceRelationshipHydrater, DerivedMaterializationModeProvider derivedMaterializationModeProvider)
        {
            this.loaderHydrater = loaderHydrater;
            this.stepHydrater = stepHydrater;
            this.cubeRelationshipHydrater = cubeRelationshipHydrater;
            this.flexibleRelationshipHydrater = flexibleRelationshipHydrater;
            this.manyToManyRelationshipHydrater = manyToManyRelationshipHydrater;
            this.dataScriptsProvider = dataScriptsProvider;
            this.pipelineDependenciesProvider = pipelineDependenciesProvider;
            this.referenceRelationshipHydrater = referenceRelationshipHydrater;
            this.derivedMaterializationModeProvider = derivedMaterializationModeProvider;
        }

        // The caller's factories go to Pipeline next to the fixed hydraters. The same pipeline and
        // data source factories are therefore available to every collaborator Pipeline passes them
        // to.
        public IPipeline Hydrate(IPipelineState state, IPipelineReferenceFactory pipelineReferenceFactory,
                                  IDataSourceReferenceFactory dataSourceReferenceFactory,
                                  IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
                                  ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
                                  IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            return new Pipeline(state, loaderHydrater, stepHydrater, cubeRelationshipHydrater, flexibleRelationshipHydrater,
                                 manyToManyRelationshipHydrater, dataScriptsProvider, processScriptReferenceFactory,
                                 pipelineDependenciesProvider, pipelineReferenceFactory, dataSourceReferenceFactory,
                                 referenceRelationshipHydrater, templateReferenceHydrater, derivedMaterializationModeProvider, optimizeForWarehouseReportingProvider);
        }
    }
}
