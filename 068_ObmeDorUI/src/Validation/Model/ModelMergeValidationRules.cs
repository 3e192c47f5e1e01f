/*
 * Turns the errors found while validating the solution folder's model merges into bootstrapped
 * validation rules. The constructor fixes one ValidationContext holding the model, and every
 * produced rule reports against it. Reading Rules runs RulesSync, which asks the folder provider
 * for its result. A validated folder yields no rules, while each error yields one rule whose
 * severity, validation code and format arguments depend on the error kind.
 */
using System.Collections.Generic;
using System.Linq;

using ObmeDor.UI.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Experimental;

namespace ObmeDor.UI.Validation.Model {
	public class ModelMergeValidationRules : IBootstrappedValidationRules {
		readonly IValidatedSolutionFolderWithErrorsProvider _validatedSolutionFolderProvider;

		public ModelMergeValidationRules(
			IValidatedSolutionFolderWithErrorsProvider validatedSolutionFolderProvider,
			IReadOnlyModel model
		) {
			_validatedSolutionFolderProvider = validatedSolutionFolderProvider;
			// Built once, so every rule from every enumeration shares this context instance and
			// its model.
			GenericContext = new ValidationContext {Model = model};
		}

		public ValidationContext GenericContext {
			get;
		}

		/// <summary>
		/// Each read returns a new lazy sequence; the folder provider is queried only when that
		/// sequence is enumerated, and again on every further enumeration.
		/// </summary>
		public IEnumerable<IBootstrappedValidationRule> Rules => RulesSync();


		private IEnumerable<IBootstrappedValidationRule> RulesSync() {
			// The first branch is the successfully validated folder and contributes an empty
			// sequence, so rules exist only when the provider reports errors.
			IEnumerable<ISolutionFolderError> errors =
				_validatedSolutionFolderProvider.GetSolutionFolder().Match(
					validatedSolutionFolderMaybe => Enumerable.Empty<ISolutionFolderError>(),
					solutionFolderErrors => solutionFolderErrors
				);

			foreach (ISolutionFolderError folderError in errors ) {
				// Maps each error kind to one rule. Missing model, missing pipeline and primary
				// pipeline not on model all report ModelDoesNotExist. An unpublished model is only
				// a Warning and names the model resource instead of the merge resource. The
				// no-primary case takes no arguments. Incompatible data types pass the primary
				// column's display name, then the additional column's. Each message tuple is built
				// inside a lambda, so the error's details are read only when that lambda runs.
				yield return folderError.Match<IBootstrappedValidationRule>(
					mergingWithinModel => new BootstrappedLambdaValidationRuleSync(
						Severity.Error,
						() => (
							ValidationCode.MergingWithinModel,
							GenericContext,
							StringFormatArguments.Empty.Add(
								mergingWithinModel.MergeResource.Name.DefaultCultureValue
							)
						)
					),
					missingModelResource => new BootstrappedLambdaValidationRuleSync(
						Severity.Error,
						() => (
							ValidationCode.ModelDoesNotExist,
							GenericContext,
							StringFormatArguments.Empty.Add(
								missingModelResource.MergeResource.Name.DefaultCultureValue
							)
						)
					),
					missingPipelineResource => new BootstrappedLambdaValidationRuleSync(
						Severity.Error,
						() => (
							ValidationCode.ModelDoesNotExist,
							GenericContext,
							StringFormatArguments.Empty.Add(
								missingPipelineResource.MergeResource.Name.DefaultCultureValue
							)
						)
					),
					primaryPipelineNotOnModel => new BootstrappedLambdaValidationRuleSync(
						Severity.Error,
						() => (
							ValidationCode.ModelDoesNotExist,
							GenericContext,
							StringFormatArguments.Empty.Add(
								primaryPipelineNotOnModel.MergeResource.Name.DefaultCultureValue
							)
						)
					),
					notAllMergesTargetPrimaryModel => new BootstrappedLambdaValidationRuleSync(
						Severity.Error,
						() => (
							ValidationCode.ModelMergeHasNoPrimary,
							GenericContext,
							StringFormatArguments.None
						)
					),
					pipelineAdditionalColumnNotFound => new BootstrappedLambdaValidationRuleSync(
						Severity.Error,
						() => (
							ValidationCode.ModelMergePipelineAdditionalColumnNotFound,
							GenericContext,
							StringFormatArguments.Empty.Add(
								pipelineAdditionalColumnNotFound.MergeResource.Name.DefaultCultureValue
							)
						)
					),
					pipelinesMissingColumns => new BootstrappedLambdaValidationRuleSync(
						Severity.Error,
						() => (
							ValidationCode.MergePipelineColumnNotFound,
							GenericContext,
							StringFormatArguments.Empty.Add(
								pipelinesMissingColumns.MergeResource.Name.DefaultCultureValue
							)
						)
					),
					missingPublishedModelResource => new BootstrappedLambdaValidationRuleSync(
						Severity.Warning,
						() => (
							ValidationCode.ModelIsNotPublished,
							GenericContext,
							StringFormatArguments.Empty.Add(
								missingPublishedModelResource.ModelResource.Name.DefaultCultureValue
							)
						)
					),
					matchColumnDataTypesIncompatible => new BootstrappedLambdaValidationRuleSync(
						Severity.Error,
						() => (
							ValidationCode.DataTypesIncompatible,
							GenericContext,
							StringFormatArguments.Empty
								.Add((string)matchColumnDataTypesIncompatible.PrimaryColumn.Name.Display)
								.Add((string)matchColumnDataTypesIncompatible.AdditionalColumn.Name.Display)
						)
					)
				);
			}
		}
	}
}
