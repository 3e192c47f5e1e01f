/*
 * Supplies the model-merge check with exactly one rule, a model code rule built from the given
 * validation context and the solution folder models provider.
 */
using System.Collections.Generic;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.UI.Validation.Model {

	/// <summary>
	///     Provides the applicable rules for the check
	/// </summary>
	[InstancePerLifetimeScope]
	public class ModelMergeRulesProvider : IModelMergeRulesProvider {
		readonly ISolutionFolderModelsProvider _solutionFolderModelsProvider;

		public ModelMergeRulesProvider(
			ISolutionFolderModelsProvider solutionFolderModelsProvider
		) {
			_solutionFolderModelsProvider = solutionFolderModelsProvider;
		}

		public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext) {
			// Because this is an iterator, the rule is constructed only when the sequence is
			// enumerated, and each enumeration builds a fresh instance bound to the context passed
			// in.
			yield return new ModelCodeValidationRule(validationContext, _solutionFolderModelsProvider);
		}
	}
}
