/*
 * Checks a role and warns that all-member access is unsupported for tabular models whenever the
 * role's AllMemberAccess is not false.
 */
namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleAllMemberAccessNotSupportedForTabularRule : IValidationRule
{
    public RoleAllMemberAccessNotSupportedForTabularRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.RoleAllMemberAccessNotSupportedForTabular;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;
    public IStringFormatArguments MessageArguments => StringFormatArguments.None;
    public bool? Validate()
    {
        // Passes only when AllMemberAccess equals false; any other value fails the check and
        // reports the warning.
        return ValidationContext.Role.AllMemberAccess == false;
    }
}
