/*
 * Lazily builds the sequence of validation rules for one process script, so nothing is checked or
 * looked up until a caller enumerates it. GetRules copies the context with the script attached and
 * always yields the name-uniqueness rule. A disabled script stops there. An enabled script then
 * gets statement, parameter and self-dependency rules, followed by rules for its script type.
 * Script-dependency rules come from ProcessScriptDependencyRuleSet, and each explicit or statement
 * pipeline reference gets one resolvability rule. The two node factories are only handed to the
 * data-script cycle rules.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
	public class ProcessScriptRuleSet
	{
		private readonly IWarehouseOperationNodeFactory warehouseOperationNodeFactory;
		private readonly IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory;
		private readonly ProcessScriptDependencyRuleSet processScriptDependencyRuleSet;

		public ProcessScriptRuleSet(
			IWarehouseOperationNodeFactory warehouseOperationNodeFactory,
			IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory,
			ProcessScriptDependencyRuleSet processScriptDependencyRuleSet)
		{
			this.warehouseOperationNodeFactory = warehouseOperationNodeFactory;
			this.warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
			this.processScriptDependencyRuleSet = processScriptDependencyRuleSet;
		}

		public IEnumerable<IValidationRule> GetRules(
			ValidationContext validationContext,
			IMutableProcessScript processScript)
		{
			// The with expression yields a copy, so the caller's context is left without the
			// script and every rule below sees this one.
			validationContext = validationContext with { ProcessScript = processScript };

			yield return new ProcessScriptNameIsUniqueValidationRule(validationContext);

			// A disabled script is still checked for a unique name but skips every other rule.
			if (!validationContext.ProcessScript.IsEnabled)
			{
				yield break;
			}

			yield return new ProcessScriptHasStatementValidationRule(validationContext);

			// The checker is built per call, with a resolver over the current model's parameters.
			yield return new ProcessScriptParametersExistValidationRule(
				validationContext,
				new ExpressionParametersExistChecker(
					new ParameterTokenReplacer(),
					new ParameterResolver(validationContext.Model.Parameters)));

			yield return new ProcessScriptHasNoSelfDependenciesValidationRule(validationContext);

			foreach (var rule in GetDataScriptRules(validationContext))
			{
				yield return rule;
			}

			foreach (var rule in GetStructureScriptRules(validationContext))
			{
				yield return rule;
			}

			foreach (var rule in GetScriptDependencyRules(validationContext))
			{
				yield return rule;
			}

			// One rule is yielded per reference, with no de-duplication, so a pipeline listed
			// twice yields two rules.
			foreach (var pipeline in validationContext.ProcessScript.ExplicitPipelineDependencies.Select(r => r.Pipeline))
			{
				yield return new ProcessScriptExplicitPipelineReferenceIsResolvableValidationRule(
					validationContext,
					pipeline);
			}

			foreach (var pipeline in validationContext.ProcessScript.Statement.PipelineTokens.Select(r => r.Pipeline))
			{
				yield return new ProcessScriptScriptPipelineReferenceIsResolvableValidationRule(
					validationContext,
					pipeline);
			}
		}

		private IEnumerable<IValidationRule> GetDataScriptRules(IValidationContext validationContext)
		{
			// Gives nothing for structure scripts, so GetRules can call both type helpers
			// unconditionally.
			if (validationContext.ProcessScript.ScriptType != ScriptType.Data)
			{
				yield break;
			}

			// Single throws unless exactly one data script shares the id; the throw happens during
			// enumeration, not when GetRules is called.
			var dataScript = validationContext.Model.DataScripts
				.Single(s => s.ProcessScriptId == validationContext.ProcessScript.ProcessScriptId);

			yield return new DataScriptHasNoDependencyCycleFromInheritedScriptDependencies(
				validationContext,
				dataScript,
				warehouseOperationNodeFactory,
				warehouseOperationWithDependenciesFactory);

			yield return new DataScriptHasNoDependencyCycleFromPipelineDependencies(
				validationContext,
				dataScript,
				warehouseOperationNodeFactory);

			yield return new DataScriptHasNoDependencyCycleFromScriptDependencies(
				validationContext,
				dataScript,
				warehouseOperationNodeFactory);

			yield return new DataScriptHasDependenciesOrDependentsValidationRule(validationContext);

			// Pipelines that the script modifies but that are absent from the model get no
			// materializing rule; the id set makes each membership test constant time.
			var pipelinesInModel = validationContext.Model.AllPipelines.Select(p => p.Id).ToHashSet();
			foreach (var rule in dataScript.PipelinesModifiedByScript
				.Where(p => pipelinesInModel.Contains(p.Id))
				.Select(pipeline => new DataScriptModifiedPipelineIsMaterializingValidationRule(
					validationContext,
					pipeline)))
			{
				yield return rule;
			}
		}

		/// <summary>
		/// Static because it needs none of the injected factories.
		/// </summary>
		private static IEnumerable<IValidationRule> GetStructureScriptRules(IValidationContext validationContext)
		{
			if (validationContext.ProcessScript.ScriptType != ScriptType.Structure)
			{
				yield break;
			}

			var structureScript = validationContext.Model.StructureScripts
				.Single(s => s.ProcessScriptId == validationContext.ProcessScript.ProcessScriptId);

			yield return new StructureScriptHasNoDependencyCyclesValidationRule(
				validationContext,
				structureScript);

			yield return new StructureScriptDoesNotModifyPipelinesValidationRule(
				validationContext);

			yield return new StructureScriptDoesNotDependOnAllPipelinesValidationRule(
				validationContext);

			// These come in addition to the resolvability rules GetRules yields for the same
			// explicit references.
			foreach (var pipeline in validationContext.ProcessScript.ExplicitPipelineDependencies.Select(r => r.Pipeline))
			{
				yield return new StructureScriptDoesNotHaveExplicitPipelineDependencyValidationRule(
					validationContext,
					pipeline);
			}
		}

		private IEnumerable<IValidationRule> GetScriptDependencyRules(IValidationContext validationContext)
		{
			// Every script type other than Data gets the structure-script factory.
			var expectedScriptTypeValidationRuleFactory =
				validationContext.ProcessScript.ScriptType == ScriptType.Data
					? (IExpectedScriptTypeValidationRuleFactory)new
						ExpectedDataScriptScriptDependencyValidationRuleFactory()
					: new ExpectedStructureScriptScriptDependencyValidationRuleFactory();

			return processScriptDependencyRuleSet.GetRules(
				validationContext,
				validationContext.ProcessScript.ScriptDependencies,
				expectedScriptTypeValidationRuleFactory);
		}
	}
}
