/*
 * Reports an error when a role's table filter names a table that the role's schema permissions do
 * not cover.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleTableFilterInRoleSchemaValidationRule : IValidationRule
{
    private readonly IReadOnlyList<string> _allTables;
    private readonly IReadOnlyList<string> _tablesInRole;

    public RoleTableFilterInRoleSchemaValidationRule(IValidationContext validationContext, IRoleCubeObjectsProvider roleCubeObjectsProvider, IReadOnlyList<string> allTables)
    {
        ValidationContext = validationContext;
        _allTables = allTables;
        // The tables the role covers are computed once when the rule is built, so later permission
        // changes are not seen.
        _tablesInRole = roleCubeObjectsProvider.TablesInRole(ValidationContext.Role.Permissions.SchemaPermissions);
    }

    public Enum Code => ValidationCode.RoleTableFilterNotInRoleSchema;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments(new[] { ValidationContext.RoleTableFilterExpression.TableName });


    public bool? Validate()
    {
        // Example: with all tables ["Sales", "Date"], a filter on "Foo" gives null and no verdict,
        // while a filter on "Date" moves on to the role check.
        if (_allTables.None(t => t == ValidationContext.RoleTableFilterExpression.TableName)) return null; //other validator to check this

        // Uses exact, case-sensitive string equality; with role tables ["Sales"], a filter on
        // "Date" gives false and the error, and "Sales" gives true.
        return _tablesInRole.Any(t => t == ValidationContext.RoleTableFilterExpression.TableName);

    }
}
