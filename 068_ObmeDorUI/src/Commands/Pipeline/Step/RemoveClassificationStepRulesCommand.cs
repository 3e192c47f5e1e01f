/*
 * Removes classification rules from a step by id, with one RemoveRule call per entry in Rules, all
 * inside the base class's validation run.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.Step.Classification;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class RemoveClassificationStepRulesCommand : ClassificationStepCommand
    {
        public RemoveClassificationStepRulesCommand(IPipeline pipeline,
            IClassificationMatchConditionParser classificationMatchConditionParser,
            IValidationRunner validationRunner)
            : base(pipeline, classificationMatchConditionParser, validationRunner)
        {
        }

        public required IEnumerable<Guid> Rules { get; set; }
        
        protected override void ExecuteValidated()
        {
            // Rules is required at initialisation. Ids are passed on in enumeration order, and a
            // repeated id becomes a repeated RemoveRule call.
            foreach (var rule in Rules)
                Step.ClassificationSettings.RemoveRule(rule);
        }
    }
}
