/*
 * Turns a set of warehouse operation dependencies into preview validation rules, lazily yielding
 * all process script rules before any pipeline rules. Data scripts are matched by id to the
 * model's mutable process scripts. Pipelines are checked against their full step list through the
 * pipeline preview rule set.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
	public class PreviewDependenciesRuleSet
	{
		private readonly IReadOnlyModel _model;
		private IPipelinePreviewRuleSet _pipelinePreviewRuleSet;
		private readonly ProcessScriptRuleSet _processScriptRuleSet;

		public PreviewDependenciesRuleSet(IReadOnlyModel model, IPipelinePreviewRuleSet pipelinePreviewRuleSet, ProcessScriptRuleSet processScriptRuleSet)
		{
			_model = model;
			_pipelinePreviewRuleSet = pipelinePreviewRuleSet;
			_processScriptRuleSet = processScriptRuleSet;
		}

		/// <summary>
		/// A new model-only context is created on every read, so each script and pipeline gets its
		/// own instance.
		/// </summary>
		private ValidationContext ValidationContext => new ValidationContext { Model = _model };

		public IEnumerable<IValidationRule> DependencyRules(IWarehouseOperationNodes dependencies)
		{
			// NotNull drops the data scripts whose id has no match in the model, so they produce
			// no rules.
			foreach (var processScriptRule in dependencies.DataScripts.Select(GetMutableProcessScript).NotNull().SelectMany(GetProcessScriptRules))
			{
				yield return processScriptRule;
			}

			foreach (var pipelineRule in dependencies.Pipelines.SelectMany(GetPipelineRules))
			{
				yield return pipelineRule;
			}
		}

		private IEnumerable<IValidationRule> GetProcessScriptRules(IMutableProcessScript processScript)
		{
			return _processScriptRuleSet.GetRules(ValidationContext, processScript);
		}

		private IMutableProcessScript GetMutableProcessScript(IProcessScript processScript)
		{
			// SingleOrDefault returns null when no script has the id and throws if more than one
			// does.
			return _model.ProcessScripts.SingleOrDefault(s => s.ProcessScriptId == processScript.ProcessScriptId);
		}

		private IEnumerable<IValidationRule> GetPipelineRules(IPipeline pipeline)
		{
			return _pipelinePreviewRuleSet.GetRules(ValidationContext, pipeline, pipeline.Steps);
		}
	}
}
