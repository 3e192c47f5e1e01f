/*
 * Turns a validation result into a message string for display.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UICore;

public interface IValidationMessageProvider
{
    string GetMessage(IValidationResult validationResult);
}
