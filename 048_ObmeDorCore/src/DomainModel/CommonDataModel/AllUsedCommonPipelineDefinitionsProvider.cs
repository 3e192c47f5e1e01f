/*
 * Finds the common pipeline definitions that the model's pipelines actually use, by resolving the
 * template of every common output step. The search runs once, on the first request, and its list
 * is cached for the lifetime of the provider. Later changes to the model are not reflected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.CommonDataModel
{
    public class AllUsedCommonPipelineDefinitionsProvider : IAllUsedCommonPipelineDefinitionsProvider
    {
        public AllUsedCommonPipelineDefinitionsProvider(IReadOnlyModel model)
        {
            // Captures the model in the lazy factory, so the model must stay valid until the first
            // call.
            _commonPipelineDefinitionsLazy = new Lazy<IReadOnlyList<ICommonPipelineDefinition>>(() => GetAllCommonPipelineDefinitions(model));
        }

        public IEnumerable<ICommonPipelineDefinition> CommonPipelineDefinitions()
        {
            return _commonPipelineDefinitionsLazy.Value;
        }

        private static IReadOnlyList<ICommonPipelineDefinition> GetAllCommonPipelineDefinitions(IReadOnlyModel model)
        {
            // Steps that are not common output, and templates that are absent or fail to resolve,
            // yield None and drop out of the result. Duplicates are not removed.
            return model.AllPipelines.SelectMany(p => p.Steps).SelectMany(s => s.MatchSpecific(fallback: _ => Maybe.None<ICommonPipelineDefinition>(),
                    commonOutput: co => co.CommonOutputTransformSettings.Template.SelectMaybe(t => t.Resolve()))).ToList();
        }

        private readonly Lazy<IReadOnlyList<ICommonPipelineDefinition>> _commonPipelineDefinitionsLazy;
    }
}
