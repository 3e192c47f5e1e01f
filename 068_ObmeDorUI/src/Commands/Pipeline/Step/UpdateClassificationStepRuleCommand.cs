/*
 * Replaces one existing classification rule. A new rule is built from Label, Id and the
 * clause-group view model, and handed to the step's UpdateRule inside the validation run.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step.Classification;
using ObmeDor.UICommon.Validation;
using Pelvazo.Text;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class UpdateClassificationStepRuleCommand : ClassificationStepCommand
    {
        public UpdateClassificationStepRuleCommand(IPipeline pipeline,
            IClassificationMatchConditionParser classificationMatchConditionParser,
            IValidationRunner validationRunner)
            : base(pipeline, classificationMatchConditionParser, validationRunner)
        {
        }

        public string? Label { get; set; }
        public Guid Id { get; set; }
        public ClassificationClauseGroupViewModel?  Condition { get; set; }

        protected override void ExecuteValidated()
        {
            // Condition must be set, because the ! only silences nullable warnings and a null
            // throws NullReferenceException before UpdateRule. The top-level operator goes through
            // ConvertByName, like the nested groups in FromViewModel.
            var rule = new ClassificationRule(
                new ClassificationClauseGroup(
                    Condition!.Children.Select(FromViewModel).ToList(),
                    Condition!.Operator.ConvertByName<LogicalOperator>()),
                Label,
                Id);
            Step.ClassificationSettings.UpdateRule(rule);
        }
    }
}
