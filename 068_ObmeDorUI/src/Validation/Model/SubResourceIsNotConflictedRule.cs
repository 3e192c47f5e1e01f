/*
 * Raises an error naming one sub-resource, the ConflictingResource held in its validation context,
 * while that resource is flagged as conflicted.
 */
namespace ObmeDor.UI.Validation.Model;

using GarmeFen.Core.Resources;
using Core.DomainModel.Validation.Model;
using Core.DomainModel.Validation;
using Resources;

/// <summary>
/// Checks a sub-resource of the model for conflicts.
/// </summary>
public class SubResourceIsNotConflictedRule : IValidationRule
{
    public SubResourceIsNotConflictedRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ModelResourceValidationCode.SubResourceIsInConflict;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    /// <summary>
    /// Reads ConflictingResource's name directly; ModelResourceProcessingRuleSet builds each
    /// context with it set.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(ValidationContext.ConflictingResource.Name.Value);

    /// <summary>
    /// Passes when the resource is missing or no longer conflicted; only an explicit true fails.
    /// </summary>
    public bool? Validate() => ValidationContext.ConflictingResource?.IsConflicted != true;
}
