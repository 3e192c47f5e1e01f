/*
 * Renders a validation result's message, and a validation context as JSON, for log properties.
 */
namespace ObmeDor.Core.DomainModel.Validation;

public interface IValidationLogPropertiesBuilder
{
    string GetFormattedMessage( IValidationResult result );
    string GetValidationContextJson( IValidationContext validationContext );
}
