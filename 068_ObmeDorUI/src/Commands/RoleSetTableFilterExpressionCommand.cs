/*
 * Sets a DAX filter expression on one table of a role's permissions. TableName and
 * DaxFilterExpression are paired into a TableFilterExpression that is applied inside the
 * validation runner.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Security;
using ObmeDor.UI.Models.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class RoleSetTableFilterExpressionCommand : ICommand
    {
        private readonly IModelRoleState _modelRole;
        private readonly IValidationRunner     _validationRunner;

        public RoleSetTableFilterExpressionCommand(IModelRoleState modelRole,
            IValidationRunner validationRunner)
        {
            _modelRole        = modelRole;
            _validationRunner = validationRunner;
        }

        public required string TableName            { get; set; }
        /// <summary>
        /// Passed through as text with no parsing here; both properties are required, so an
        /// initializer must supply each one.
        /// </summary>
        public required string DaxFilterExpression { get; set; }

        public void Execute() => _validationRunner.RunAndValidate(DoExecute);

        private void DoExecute() =>
            _modelRole.Permissions.SetTableFilterExpression(new TableFilterExpression(TableName, DaxFilterExpression));

        public void Revert()
        {
        }
    }
}
