/*
 * Pairs the name of a reporting calculation that failed to deploy with its error messages.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;

namespace ObmeDor.Core.Cube;

public class DeployReportingCalculationFailure
{
    public DeployReportingCalculationFailure(
        LocalizableString calculationName,
        IEnumerable<string> errors)
    {
        CalculationName = calculationName;
        // The sequence is kept as given, so a lazy query runs again on each enumeration.
        Errors = errors;
    }

    public LocalizableString CalculationName { get; }

    public IEnumerable<string> Errors { get; }
}
