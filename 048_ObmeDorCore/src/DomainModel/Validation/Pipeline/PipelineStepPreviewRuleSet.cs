/*
 * Gathers the rules needed before previewing one step of a pipeline. Rules yields warehouse usage
 * rules first, then pipeline preview rules for the target step and the steps before it, then
 * dependency rules. The dependency rules cover the union of the step's own preview dependencies
 * and the dependency nodes reached from the extra preview dependencies. All of this is computed
 * only when Rules is enumerated, not at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    internal class PipelineStepPreviewRuleSet : IPipelineStepPreviewRuleSet
    {
        IReadOnlyModel _model;
        IPipeline _pipeline;
        IStep _step;
        ExtraPreviewDependencies _extraPreviewDependencies;
        IPipelinePreviewRuleSet _pipelinePreviewRuleSet;
        PreviewDependenciesRuleSet _previewDependenciesRuleSet;
        IWarehouseUsageRuleSet _warehouseUsageRuleSet;
        IPipelinePreviewDependenciesProvider _previewDependenciesProvider;
        IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider _warehouseDataOperationsDependenciesProvider;
        
        public PipelineStepPreviewRuleSet(
            IReadOnlyModel model, 
            IPipeline pipeline, 
            IStep step,
            ExtraPreviewDependencies extraPreviewDependencies,
            IPipelinePreviewRuleSet pipelinePreviewRuleSet,
            PreviewDependenciesRuleSet previewDependenciesRuleSet,
            IWarehouseUsageRuleSet warehouseUsageRuleSet,
            IPipelinePreviewDependenciesProvider previewDependenciesProvider,
            IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider)
        {
            _model = model;
            _pipeline = pipeline;
            _step = step;
            _extraPreviewDependencies = extraPreviewDependencies;
            _pipelinePreviewRuleSet = pipelinePreviewRuleSet;
            _previewDependenciesRuleSet = previewDependenciesRuleSet;
            _warehouseUsageRuleSet = warehouseUsageRuleSet;
            _previewDependenciesProvider = previewDependenciesProvider;
            _warehouseDataOperationsDependenciesProvider = warehouseDataOperationsDependenciesProvider;
        }

        /// <summary>
        /// Each access creates a new context carrying only the model; PipelinePreviewRuleSet later
        /// adds the pipeline.
        /// </summary>
        ValidationContext ValidationContext =>
            new ValidationContext {Model = _model};

        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                foreach (var rule in WarehouseRules) { yield return rule; }
                foreach (var rule in TargetAndPreviousStepRules) { yield return rule; }
                foreach (var rule in _previewDependenciesRuleSet.DependencyRules(GetAllPreviewDependencies())) { yield return rule; }
            }
        }
        
        /// <summary>
        /// The target step is appended after the steps that Before returns, so it comes last.
        /// </summary>
        IEnumerable<IStep> TargetAndPreviousSteps =>
            _pipeline.Steps.Before(_step).Append(_step);
        
        IEnumerable<IValidationRule> WarehouseRules => 
            _warehouseUsageRuleSet.Rules;
        
        IEnumerable<IValidationRule> TargetAndPreviousStepRules => 
            _pipelinePreviewRuleSet.GetRules(ValidationContext, _pipeline, TargetAndPreviousSteps);
        
        IWarehouseOperationNodes GetAllPreviewDependencies()
        {
            var pipelineDependencies = GetStepPreviewDependencies();
            
            // The walk starts from the extra preview pipelines alone, with no data scripts, and
            // the provider expands them into all their dependency nodes.
            var warehouseOperationNodes = _warehouseDataOperationsDependenciesProvider.GetAllDependencyNodes(new WarehouseOperationNodes(new List<IDataScript>(), _extraPreviewDependencies));
            
            // Concat followed by Distinct keeps the first occurrence, so step dependencies come
            // first. For example, pipelines [P1, P2] and [P2, P3] merge to [P1, P2, P3].
            return new WarehouseOperationNodes(
                pipelineDependencies.DataScripts.Concat(warehouseOperationNodes.DataScripts).Distinct().ToList(),
                pipelineDependencies.Pipelines.Concat(warehouseOperationNodes.Pipelines).Distinct().ToList()
            );
        }
        
        IWarehouseOperationNodes GetStepPreviewDependencies()
        {
            // For a step other than the last, only that step's dependencies are asked for; the
            // last step uses the whole pipeline's dependencies.
            if (!_pipeline.Steps.Last().Equals(_step))
                return _previewDependenciesProvider.GetDependenciesForStep(_pipeline, _step.Id);

            return _previewDependenciesProvider.GetDependencies(_pipeline);
        }
    }
}
