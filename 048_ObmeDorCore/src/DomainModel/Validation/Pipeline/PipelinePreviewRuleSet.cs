/*
 * Builds the rules for previewing a pipeline. The context is bound to the pipeline first. The
 * rules then come lazily in this order: one database-name rule, the loader's rules resolved
 * against the pipeline's parameters, and finally the rules for each selected step in the order
 * given.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.DomainModel.Validation.Step;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    internal class PipelinePreviewRuleSet : IPipelinePreviewRuleSet
    {
        IModelConnectionProvider _modelConnectionProvider;
        IStepRulesProvider _stepRulesProvider;
        LoaderRuleSet _loaderRuleSet;
        IPipelineParametersProvider _pipelineParametersProvider;
        
        public PipelinePreviewRuleSet(
            IModelConnectionProvider modelConnectionProvider,
            IStepRulesProvider stepRulesProvider,
            LoaderRuleSet loaderRuleSet,
            IPipelineParametersProvider pipelineParametersProvider)
        {
            _modelConnectionProvider = modelConnectionProvider;
            _stepRulesProvider = stepRulesProvider;
            _loaderRuleSet = loaderRuleSet;
            _pipelineParametersProvider = pipelineParametersProvider;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline, IEnumerable<IStep> selectedSteps)
        {
            // The record copy sets Pipeline for all rules below and does not alter the caller's
            // context.
            validationContext = validationContext with { Pipeline = pipeline };
            
            yield return new PipelineDatabaseNameValidationRule(validationContext, _modelConnectionProvider);

            foreach (var rule in GetLoaderRules(validationContext, pipeline))
            {
                yield return rule;
            }
            
            foreach (var rule in GetStepRules(validationContext, pipeline, selectedSteps))
            {
                yield return rule;
            }
        }

        IEnumerable<IValidationRule> GetStepRules(ValidationContext validationContext, IPipeline pipeline, IEnumerable<IStep> selectedSteps)
        {
            // Each selected step's rules are appended in sequence. An empty step selection leaves
            // only the database-name and loader rules.
            return selectedSteps.SelectMany(s => _stepRulesProvider.GetRules(validationContext, pipeline, s));
        }

        IEnumerable<IValidationRule> GetLoaderRules(ValidationContext validationContext, IPipeline pipeline)
        {
            // A fresh resolver built from this pipeline's parameters lets the loader rules see the
            // loader configuration with those parameter values.
            return _loaderRuleSet.GetRules(validationContext, pipeline.Loader, new ParameterResolver(_pipelineParametersProvider.ParametersFor(pipeline)), _modelConnectionProvider);
        }
    }
}
