/*
 * Replaces every classification rule on a step with the list sent from the client. Existing rules
 * are cleared, then each view model is converted to a domain rule and added in list order. Each
 * rule's top-level group converts its operator with ConvertByName and its children with the base
 * class's FromViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step.Classification;
using ObmeDor.UICommon.Validation;
using Pelvazo.Text;
using Equal = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.Equal;
using GreaterThan = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.GreaterThan;
using GreaterThanOrEqual = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.GreaterThanOrEqual;
using LessThan = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.LessThan;
using LessThanOrEqual = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.LessThanOrEqual;
using Matches = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.Matches;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class UpdateClassificationStepAllRulesCommand : ClassificationStepCommand
    {
        public UpdateClassificationStepAllRulesCommand(IPipeline pipeline,
            IClassificationMatchConditionParser classificationMatchConditionParser,
            IValidationRunner validationRunner)
            : base(pipeline, classificationMatchConditionParser, validationRunner)
        {
        }

        public List<ClassificationRuleViewModel> Rules { get; set; }

        protected override void ExecuteValidated()
        {
            // Clearing comes first and the Select is lazy, so each rule is converted just before
            // it is added. If a conversion throws partway, this method leaves the step holding
            // only the rules added so far. An empty list leaves the step with no rules.
            Step.ClassificationSettings.ClearRules();

            // Each rule's Condition and its Children must be non-null; a null throws
            // NullReferenceException after the rules were already cleared.
            Rules
                .Select(r => new Core.DomainModel.Pipelines.Steps.ClassificationRule(
                   new ClassificationClauseGroup(
                        r.Condition.Children.Select(FromViewModel).ToList(),
                        r.Condition.Operator.ConvertByName<LogicalOperator>()),
                    r.Label,
                    r.Id))
                .ForEach(r => Step.ClassificationSettings.AddRule(r));
        }
    }
}
