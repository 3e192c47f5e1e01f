/*
 * Collects the rules that validate one process script together with everything it depends on. For
 * an enabled script it yields, in order: the script's own rules, warehouse usage rules, model
 * processing rules, and then dependency rules. The dependency rules cover other structure scripts,
 * the data scripts it depends on and the pipelines it depends on. A data script's dependencies
 * come from the provider, starting from a node set that holds only that script. The provider's
 * result is then filtered to items present in the model. The cube relationship set and tabular
 * graph provider are built once per enumeration and shared by all pipeline rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
	internal class ProcessScriptWithDependenciesRuleSet : IProcessScriptWithDependenciesRuleSet
	{
		private readonly IReadOnlyModel model;
		private readonly IMutableProcessScript processScript;
		private readonly IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider;
		private readonly IWarehouseUsageRuleSet warehouseUsageRuleSet;
		private readonly IModelProcessingRuleSet modelProcessingRuleSet;
		private readonly ScopedPipelineRuleSet pipelineRuleSet;
		private readonly ProcessScriptRuleSet processScriptRuleSet;

		public ProcessScriptWithDependenciesRuleSet(
			IReadOnlyModel model,
			IMutableProcessScript processScript,
			IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider,
			IWarehouseUsageRuleSet warehouseUsageRuleSet,
			IModelProcessingRuleSet modelProcessingRuleSet,
			ScopedPipelineRuleSet pipelineRuleSet,
			ProcessScriptRuleSet processScriptRuleSet)
		{
			this.model = model;
			this.processScript = processScript;
			this.warehouseDataOperationsDependenciesProvider = warehouseDataOperationsDependenciesProvider;
			this.warehouseUsageRuleSet = warehouseUsageRuleSet;
			this.modelProcessingRuleSet = modelProcessingRuleSet;
			this.pipelineRuleSet = pipelineRuleSet;
			this.processScriptRuleSet = processScriptRuleSet;
		}

		/// <summary>
		/// Each access creates a fresh context that carries only the model, so no script or role
		/// leaks between rule groups.
		/// </summary>
		private ValidationContext ValidationContext => new()
		{
			Model = model
		};

		public IEnumerable<IValidationRule> Rules
		{
			get
			{
				// Unlike ProcessScriptRuleSet, a disabled script yields nothing here, not even the
				// name check.
				if (!processScript.IsEnabled)
				{
					yield break;
				}

				foreach (var rule in ProcessScriptRules)
				{
					yield return rule;
				}

				foreach (var rule in WarehouseRules)
				{
					yield return rule;
				}

				foreach (var rule in ProcessingRules)
				{
					yield return rule;
				}

				// Built only once enumeration gets past the earlier groups, and rebuilt on every
				// new enumeration of Rules.
				var allPipelines = model.AllPipelines;
				var cubeRelationships = new CubeRelationshipSet(
					allPipelines.SelectMany(p => p.CubeRelationships));

				var pipelineRelationshipsProvider = new TabularRelationshipGraphProviderFactory()
					.CreateTabularRelationshipGraphProvider(allPipelines);

				foreach (var rule in DependencyRules(cubeRelationships, pipelineRelationshipsProvider))
				{
					yield return rule;
				}
			}
		}

		private IEnumerable<IValidationRule> ProcessingRules => modelProcessingRuleSet.GetRules(ValidationContext);

		private IEnumerable<IValidationRule> ProcessScriptRules => processScriptRuleSet.GetRules(
			ValidationContext,
			processScript);

		private IEnumerable<IValidationRule> DependencyRules(
			CubeRelationshipSet cubeRelationships,
			ITabularRelationshipGraphProvider tabularRelationshipGraphProvider)
		{
			// Applies regardless of this script's type: every other structure script in the model
			// is validated with the full process-script rule set.
			var structureScripts = StructureScriptDependencies(processScript);
			foreach (var rule in structureScripts
				.Select(GetMutableProcessScript)
				.NotNull()
				.SelectMany(script => processScriptRuleSet.GetRules(ValidationContext, script)))
			{
				yield return rule;
			}

			// Only data scripts yield anything here; ScriptDependencies returns an empty array for
			// any other type.
			var dataScripts = ScriptDependencies(processScript);
			foreach (var rule in dataScripts
				.Select(GetMutableProcessScript)
				.NotNull()
				.SelectMany(script => processScriptRuleSet.GetRules(ValidationContext, script)))
			{
				yield return rule;
			}

			var pipelines = PipelineDependencies(processScript);
			foreach (var rule in pipelines
				.SelectMany(pipeline => GetPipelineRules(
					pipeline,
					cubeRelationships,
					tabularRelationshipGraphProvider)))
			{
				yield return rule;
			}
		}

		/// <summary>
		/// GetDataScriptFromMutableProcessScript is called only for data scripts, so the Single
		/// lookup never runs for structure scripts.
		/// </summary>
		private IEnumerable<IDataScript> ScriptDependencies(IMutableProcessScript script)
		{
			return script.ScriptType != ScriptType.Data
				? Array.Empty<IDataScript>()
				: DataScriptDependencies(GetDataScriptFromMutableProcessScript(script));
		}

		private IEnumerable<IPipeline> PipelineDependencies(IMutableProcessScript script)
		{
			return script.ScriptType != ScriptType.Data
				? Array.Empty<IPipeline>()
				: DataScriptPipelineDependencies(GetDataScriptFromMutableProcessScript(script));
		}

		private IEnumerable<IValidationRule> GetPipelineRules(
			IPipeline pipeline,
			CubeRelationshipSet cubeRelationships,
			ITabularRelationshipGraphProvider tabularRelationshipGraphProvider)
		{
			return pipelineRuleSet.GetRules(
				ValidationContext,
				pipeline,
				cubeRelationships,
				tabularRelationshipGraphProvider);
		}

		private IEnumerable<IValidationRule> WarehouseRules => warehouseUsageRuleSet.Rules;

		private IEnumerable<IStructureScript> StructureScriptDependencies(IMutableProcessScript script)
		{
			return model.StructureScripts.Where(s => s.ProcessScriptId != script.ProcessScriptId);
		}

		/// <summary>
		/// Drops the starting script itself and any dependency node not found in the model's data
		/// scripts.
		/// </summary>
		private IEnumerable<IDataScript> DataScriptDependencies(IDataScript script)
		{
			return DataOperationDependencies(script)
				.DataScripts
				.Where(s => !script.Equals(s) && model.DataScripts.Contains(s));
		}

		private IEnumerable<IPipeline> DataScriptPipelineDependencies(IDataScript script)
		{
			return DataOperationDependencies(script).Pipelines
				.Where(p => model.AllPipelines.Contains(p));
		}

		/// <summary>
		/// Seeds the search with just this script and no modified pipelines, so the provider's
		/// result depends on the script alone.
		/// </summary>
		private IWarehouseOperationNodes DataOperationDependencies(IDataScript script)
		{
			IWarehouseOperationNodes dataScriptNodeWithModifiedPipelines = new
				WarehouseOperationNodes([script], Array.Empty<IPipeline>());
			return warehouseDataOperationsDependenciesProvider.GetAllDependencyNodes(dataScriptNodeWithModifiedPipelines);
		}

		/// <summary>
		/// Single throws unless exactly one model process script shares the id, which surfaces
		/// while Rules is being enumerated.
		/// </summary>
		private IMutableProcessScript GetMutableProcessScript(IProcessScript script)
		{
			return model.ProcessScripts.Single(s =>
				s.ProcessScriptId == script.ProcessScriptId);
		}

		private IDataScript GetDataScriptFromMutableProcessScript(IMutableProcessScript script)
		{
			return model.DataScripts.Single(s => s.ProcessScriptId == script.ProcessScriptId);
		}
	}
}
