/*
 * An error-level rule that passes when the date settings' first day is not after their effective
 * last day; the message gets both dates in that order.
 */
using NodaTime;
using ObmeDor.Core.Date;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class ChronologicalDateRangeValidationRule : IValidationRule
{
    private readonly DateSettings _dateSettings;

    public ChronologicalDateRangeValidationRule(
        IValidationContext validationContext,
        DateSettings dateSettings)
    {
        _dateSettings = dateSettings;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.NonChronologicalDateRange;

    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments(_dateSettings.FirstDay)
        .Add(_dateSettings.EffectiveLastDay);

    /// <summary>
    /// Equal days pass, so a one-day range such as first and last day both on the same date is
    /// accepted.
    /// </summary>
    public bool? Validate() => _dateSettings.FirstDay <= _dateSettings.EffectiveLastDay;
}
