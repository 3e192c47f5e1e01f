/*
 * Validation rule that reports an error when the history step's table physical name is empty or
 * whitespace-only. Validate returns true for any name with visible text, and the message has no
 * arguments.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public class HistoryTableIdIsNotEmptyValidationRule : IValidationRule
    {
        private readonly IHistoryStep _historyStep;

        public HistoryTableIdIsNotEmptyValidationRule(IValidationContext validationContext, IHistoryStep historyStep)
        {
            _historyStep = historyStep;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.HistoryTableNameIsEmpty;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate() => _historyStep.HistoryTableId.PhysicalName.IsNotEmptyOrWhiteSpace();
    }
}
