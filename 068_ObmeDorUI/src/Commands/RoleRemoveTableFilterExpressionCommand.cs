/*
 * Removes the filter expression for one table from a role's permissions, keyed by TableName, and
 * runs the removal through the validation runner.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Security;
using ObmeDor.UI.Models.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class RoleRemoveTableFilterExpressionCommand : ICommand
    {
        private readonly IModelRoleState _modelRole;
        private readonly IValidationRunner     _validationRunner;

        public RoleRemoveTableFilterExpressionCommand(IModelRoleState modelRole,
            IValidationRunner validationRunner)
        {
            _modelRole        = modelRole;
            _validationRunner = validationRunner;
        }

        /// <summary>
        /// The only key given to RemoveTableFilterExpression, passed as-is with no trimming or case
        /// change here.
        /// </summary>
        public required string TableName { get; set; }

        public void Execute() => _validationRunner.RunAndValidate(DoExecute);

        private void DoExecute() => _modelRole.Permissions.RemoveTableFilterExpression(TableName);

        public void Revert()
        {
        }
    }
}
