/*
 * Supplies the validation rules for history-compensating transform settings. This is a single
 * rule, built with the injected history step provider, that checks the history step is the
 * pipeline's last step.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    [SingleInstance]
    public class HistoryCompensatingRuleSet
    {
        private readonly IHistoryStepProvider _historyStepProvider;

        public HistoryCompensatingRuleSet(IHistoryStepProvider historyStepProvider)
        {
            _historyStepProvider = historyStepProvider;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline, HistoryCompensatingSettings compensatingSettings)
        {
            yield return new HistoryStepIsLastStepValidationRule(validationContext, pipeline, _historyStepProvider);
        }
    }
}
