/*
 * Checks that no two models in a solution folder share a model code, and reports the names of the
 * clashing models as an error. Validate runs the check for each folder from the provider. Each
 * check groups the primary and additional models by code and keeps only groups with more than one
 * model. Those groups stay in a field that MessageArguments reads, so Validate must run before the
 * message is built.
 */
namespace ObmeDor.Core.DomainModel.Validation.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel.Merge;
    using Pelvazo.Primitives;
    using Pelvazo.Text;

    public class ModelCodeValidationRule : IValidationRule
    {
        private readonly ISolutionFolderModelsProvider _solutionFolderModelsProvider;
        /// <summary>
        /// Code groups with two or more models from the most recently checked folder. It is only
        /// assigned in ValidationSolutionFolder, so it stays null until Validate runs.
        /// </summary>
        private IReadOnlyDictionary<ModelCode, IReadOnlyList<IReadOnlyModel>> _conflictingModels;

        public ModelCodeValidationRule(IValidationContext validationContext, ISolutionFolderModelsProvider solutionFolderModelsProvider)
        {
            _solutionFolderModelsProvider = solutionFolderModelsProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.MergeModelCodeMustBeUniqueWithinSolutionFolder;

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// Every model in every conflicting group is quoted and joined with the delimiter. For
        /// example, two models coded A named X and Y give "X" and "Y" with the delimiter between
        /// them.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_conflictingModels.SelectMany(g => g.Value).Select(m => $"\"{m.Name.Display}\"").Join(ValidationCodeText.Identifier_Delimiter));

        public bool? Validate()
        {
            return _solutionFolderModelsProvider.GetModels().Select(ValidationSolutionFolder).OrNullable();
        }

        private bool ValidationSolutionFolder(ISolutionFolderModels models)
        {
            // The model being validated replaces its stored copy by matching Id, so its current
            // code is the one compared. For example, a primary model coded A plus additional
            // models coded A and B leave one group, A, holding two models.
            _conflictingModels = models.PrimaryModel.ToEnumerable().Concat(models.AdditionalModels).Select(m => m.Id == ValidationContext.Model.Id ? ValidationContext.Model : m).GroupBy(m => m.Code).Select(g => KeyValuePair.Create<ModelCode, IReadOnlyList<IReadOnlyModel>>(g.Key, g.ToList())).Where(pair => pair.Value.Count > 1).ToDictionary();
            return _conflictingModels.Count == 0;
        }
    }
}
