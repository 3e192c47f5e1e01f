/*
 * Two independent error rules check an optional date range given as nullable NodaTime dates. One
 * requires at least one bound to be set. The other requires that, when both bounds are set, the
 * first is not after the last. They share no state, so they can run in any order.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using NodaTime;

    internal class GlobalDateFilterRequiresNonEmptyDateRange : IValidationRule
    {
        private readonly LocalDate? _firstDate;
        private readonly LocalDate? _lastDate;

        public GlobalDateFilterRequiresNonEmptyDateRange(
            IValidationContext validationContext,
            LocalDate? firstDate,
            LocalDate? lastDate)
        {
            _firstDate = firstDate;
            _lastDate = lastDate;

            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.GlobalDateFilterDateRangeRequired;

        public IValidationContext ValidationContext { get;}

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // Fails only when both bounds are null; one bound alone passes.
            return _firstDate.HasValue || _lastDate.HasValue;
        }
    }

    internal class ChronologicalOptionalDateRangeValidationRule : IValidationRule
    {
        private readonly LocalDate? _firstDate;
        private readonly LocalDate? _lastDate;

        public ChronologicalOptionalDateRangeValidationRule(
            IValidationContext validationContext,
            LocalDate? firstDate,
            LocalDate? lastDate)
        {
            _firstDate = firstDate;
            _lastDate = lastDate;

            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.NonChronologicalOptionalDateRange;

        public IValidationContext ValidationContext { get;}

        public Severity Severity => Severity.Error;

        /// <summary>
        /// A missing bound is passed as the default LocalDate; Validate can only fail when both
        /// bounds are set.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(
            _firstDate.GetValueOrDefault()).Add(_lastDate.GetValueOrDefault());

        public bool? Validate()
        {
            // An open-ended range counts as chronological, so one or both bounds missing passes.
            if (!_firstDate.HasValue || !_lastDate.HasValue)
            {
                return true;
            }

            // Equal bounds pass, since the same day as first and last is allowed; a first date one
            // day after the last fails.
            return _firstDate.Value <= _lastDate.Value;
        }
    }
}
