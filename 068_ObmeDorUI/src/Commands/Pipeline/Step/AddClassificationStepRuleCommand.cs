/*
 * Builds one classification rule from the client's label, id and clause-group view model, and
 * inserts it into the step's rule list at Index. The base class supplies the Step lookup by
 * StepId, the validation wrapping and the recursive FromViewModel conversion of each child clause.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.UI.Models.Step.Classification;
using ObmeDor.UICommon.Validation;
using Pelvazo.Text;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class AddClassificationStepRuleCommand : ClassificationStepCommand
    {
        public AddClassificationStepRuleCommand(IPipeline pipeline,
            IClassificationMatchConditionParser classificationMatchConditionParser,
            IValidationRunner validationRunner)
            : base(pipeline, classificationMatchConditionParser, validationRunner)
        {
        }

        public string? Label { get; set; }
        public Guid Id { get; set; }
        public ClassificationClauseGroupViewModel? Condition { get; set; }
        public int Index { get; set; }

        protected override void ExecuteValidated()
        {
            // The top-level group uses Condition.Operator, as the update commands do.
            var rule = new ClassificationRule(
                new ClassificationClauseGroup(
                    Condition!.Children.Select(FromViewModel).ToList(),
                    Condition.Operator),
                Label,
                Id);

            // Index goes straight to InsertRule with no range check here. Condition must be set,
            // because the ! only silences the compiler and a null throws NullReferenceException
            // before anything is inserted.
            Step.ClassificationSettings.InsertRule(rule, Index);
        }
    }
}
