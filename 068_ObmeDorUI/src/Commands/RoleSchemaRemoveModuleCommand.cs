/*
 * Removes one module from a role's schema permissions by ModuleName and runs the removal inside
 * the validation runner.
 */
using ObmeDor.Core.Security;
using ObmeDor.UI.Models.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RoleSchemaRemoveModuleCommand : ICommand
    {
        private readonly IModelRole _modelRole;
        private readonly IValidationRunner     _validationRunner;

        public RoleSchemaRemoveModuleCommand(IModelRole modelRole,
            IValidationRunner validationRunner)
        {
            _modelRole        = modelRole;
            _validationRunner = validationRunner;
        }

        /// <summary>
        /// A required field, so callers must set it in the initializer; it is the only argument to
        /// SchemaPermissions.RemoveModule.
        /// </summary>
        public required ModuleName Module;

        public void Execute() => _validationRunner.RunAndValidate(DoExecute);

        private void DoExecute() =>
            _modelRole.Permissions.SchemaPermissions.RemoveModule(Module);

        public void Revert()
        {
        }
    }
}
