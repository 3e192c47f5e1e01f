/*
 * Gathers the pipelines a given pipeline depends on, each tagged by kind of dependency. The
 * loader's dependencies come first, then each step's categorized dependencies converted to
 * pipeline categories, then the primary-key pipelines of cube relationships judged to point at
 * history pipelines. The sequence is produced lazily, so the injected providers run only as a
 * caller enumerates it, and nothing is deduplicated across the three sources.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Registered with the container as one shared instance exposed through
    /// IPipelineDependenciesProvider; its only fields are the injected collaborators.
    /// </summary>
    [SingleInstance(As = new[] {typeof(IPipelineDependenciesProvider)})]
    public class PipelineDependenciesProvider : IPipelineDependenciesProvider
    {
        private readonly ILoaderDependenciesProvider loaderDependenciesProvider;
        private readonly IStepDependenciesProvider stepDependenciesProvider;
        private readonly ICubeRelationshipHydrater cubeRelationshipHydrater;
        private readonly IHistoryRelationshipJudge historyRelationshipJudge;

        public PipelineDependenciesProvider(ILoaderDependenciesProvider loaderDependenciesProvider, IStepDependenciesProvider stepDependenciesProvider, ICubeRelationshipHydrater cubeRelationshipHydrater, IHistoryRelationshipJudge historyRelationshipJudge)
        {
            this.loaderDependenciesProvider = loaderDependenciesProvider;
            this.stepDependenciesProvider = stepDependenciesProvider;
            this.cubeRelationshipHydrater = cubeRelationshipHydrater;
            this.historyRelationshipJudge = historyRelationshipJudge;
        }

        // Same sequence as CategorizedDependencies with the category dropped, so a pipeline
        // reached by two routes appears twice.
        public IEnumerable<IPipelineReferenceState> Dependencies(IPipelineState pipelineState, IPipelineReferenceFactory pipelineReferenceFactory, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            return CategorizedDependencies(pipelineState, pipelineReferenceFactory, commonOutputStepTemplateReferenceHydrater)
                .Select(dependency => dependency.Pipeline);
        }

        public IEnumerable<CategorizedPipelineDependency> CategorizedDependencies(IPipelineState pipelineState, IPipelineReferenceFactory pipelineReferenceFactory,
            ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            foreach (var dependency in loaderDependenciesProvider.Dependencies(pipelineState.Loader))
            {
                yield return new CategorizedPipelineDependency(PipelineDependencyType.Loader, dependency);
            }
            // Each step dependency keeps its pipeline and maps its category through
            // FromStepDependency, which throws on an unknown category.
            foreach (var categorizedStepDependency in CategorizedStepDependencies(pipelineState, pipelineReferenceFactory, commonOutputStepTemplateReferenceHydrater))
            {
                yield return CategorizedPipelineDependency.FromStepDependency(categorizedStepDependency);
            }

            // Relationships whose primary-key reference is null are skipped by NotNull.
            foreach (var dependency in GetHistoryRelationships(pipelineState, pipelineReferenceFactory)
                .Select(r => r.PrimaryKeyReferenceState).NotNull())
            {
                yield return new CategorizedPipelineDependency(PipelineDependencyType.HistoryRelationship, dependency);
            }
        }

        private IEnumerable<CategorizedStepDependency> CategorizedStepDependencies(IPipelineState pipelineState, IPipelineReferenceFactory pipelineReferenceFactory,
            ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            // One relationship provider and one parent judge, built from this pipeline's Id, are
            // shared by every step's lookup.
            var relationshipProviderReference = new InstanceRelationshipProviderReference(pipelineState);
            var isParentPipelineJudge = new IsParentPipelineJudge(pipelineState.Id);

            // SelectMany flattens the per-step results in step order.
            return pipelineState.Steps.SelectMany(s => stepDependenciesProvider.CategorizedDependencies(s, relationshipProviderReference,
                isParentPipelineJudge, pipelineReferenceFactory, commonOutputStepTemplateReferenceHydrater));
        }

        private IEnumerable<ICubeRelationshipState> GetHistoryRelationships(IPipelineState pipelineState, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // Only relationships with a history revision inference column are hydrated and judged;
            // the && short-circuit skips hydrating the rest.
            return pipelineState.CubeRelationshipsState.CubeRelationshipStates.Where(r => r.HistoryRevisionInferenceColumn != null
                    && historyRelationshipJudge.IsRelationshipToHistoryPipeline(cubeRelationshipHydrater.Hydrate(r, pipelineReferenceFactory)));
        }
    }
}
