/*
 * Validation severities, exposed to JavaScript: Error is 0, Warning is 1 and Info is 2.
 */
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Validation;

[JavaScriptEnum( "ObmeDor" )]
public enum Severity
{
    Error = 0,
    Warning,
    Info
}
