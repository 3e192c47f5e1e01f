/*
 * An error-level rule that passes when the first day is no earlier than SqlDateTime.MinValue, the
 * lowest date a SQL datetime can hold; the message names that earliest date.
 */
using System.Data.SqlTypes;
using NodaTime;
using ObmeDor.Core.Date;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class SupportedDateRangeValidationRule : IValidationRule
{
    private readonly DateSettings _dateSettings;

    /// <summary>
    /// SqlDateTime.MinValue is 1 January 1753. Only its date part is used, so any first day from
    /// that date on passes.
    /// </summary>
    private static readonly LocalDate EarliestSupportedFirstDay =
        new LocalDate(SqlDateTime.MinValue.Value.Year, SqlDateTime.MinValue.Value.Month, SqlDateTime.MinValue.Value.Day);

    public SupportedDateRangeValidationRule(
        IValidationContext validationContext, 
        DateSettings dateSettings)
    {
        _dateSettings = dateSettings;
        ValidationContext = validationContext;
    }

    /// <inheritdoc />
    public Enum Code => ValidationCode.UnsupportedDateRange;

    /// <inheritdoc />
    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments(EarliestSupportedFirstDay);

    /// <inheritdoc />
    public bool? Validate() => _dateSettings.FirstDay >= EarliestSupportedFirstDay;
}
