/*
 * Outcome of one validation: its code, severity, message code and arguments, and the context that
 * was checked.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IValidationResult
{
    Enum Code { get; }
    Severity Severity { get; }
    Enum MessageCode { get; }
    IEnumerable<Object> MessageArguments { get; }
    IValidationContext ValidationContext { get; }
}
