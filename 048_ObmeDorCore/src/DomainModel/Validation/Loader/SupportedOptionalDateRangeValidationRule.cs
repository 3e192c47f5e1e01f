/*
 * Rule rejecting an optional date range that starts before the earliest date the SQL Server
 * datetime type can hold.
 */
using System.Data.SqlTypes;
using NodaTime;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class SupportedOptionalDateRangeValidationRule : IValidationRule 
{
    readonly LocalDate? _earliestDate;
    readonly LocalDate? _latestDate;

    public SupportedOptionalDateRangeValidationRule(IValidationContext validationContext, LocalDate? firstDate, LocalDate? lastDate)
    {
        _earliestDate = firstDate;
        _latestDate = lastDate;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.UnsupportedOptionalDateRange;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    /// <summary>
    /// Built from SqlDateTime.MinValue, 1 January 1753, keeping only its date part.
    /// </summary>
    static readonly LocalDate EarliestSupportedFirstDay = new LocalDate(SqlDateTime.MinValue.Value.Year, SqlDateTime.MinValue.Value.Month, SqlDateTime.MinValue.Value.Day);

    public IStringFormatArguments MessageArguments => new StringFormatArguments(EarliestSupportedFirstDay);

    public bool? Validate()
    {
        // When the first date is set, it alone decides the result. The last date is compared only
        // when the first date is absent. A first date of 1700-03-01 fails, and with both dates
        // null the rule passes.
        if (_earliestDate != null)
            return _earliestDate >= EarliestSupportedFirstDay;

        if (_latestDate != null)
            return _latestDate >= EarliestSupportedFirstDay; 

        return true;
    }
}
