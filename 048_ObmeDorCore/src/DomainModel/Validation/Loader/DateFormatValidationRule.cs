/*
 * Checks that the configured date format string can be used, and reports an error with that string
 * as the message argument. Validate first formats today's date with the invariant culture to catch
 * patterns .NET rejects, then also requires the string to hold visible text.
 */
using System;
using System.Globalization;
using ObmeDor.Core.Date;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class DateFormatValidationRule : IValidationRule
{
    private readonly DateSettings dateSettings;

    public DateFormatValidationRule(IValidationContext validationContext,  DateSettings dateSettings)
    {
        this.dateSettings  = dateSettings;
        this.ValidationContext        = validationContext;
    }

    public Enum Code => ValidationCode.InvalidDateFormat;
    public IValidationContext ValidationContext { get; }


    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(
            dateSettings.DateFormatString
        );

    public bool? Validate()
    {
        try
        {
            var provider = CultureInfo.InvariantCulture;
            // The formatted text is thrown away; only a FormatException matters.
            DateTime.Today.ToString(dateSettings.DateFormatString, provider);
        }
        catch (FormatException)
        {
            return false;
        }
        
        // A blank format does not throw, because an empty string formats like the general pattern,
        // so blank strings are rejected here.
        return dateSettings.DateFormatString.IsNotEmptyOrWhiteSpace();
    }
}
