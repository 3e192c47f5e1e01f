/*
 * Adds one module to a role's schema permissions and runs the addition through the validation
 * runner.
 */
using ObmeDor.Core.Security;
using ObmeDor.UI.Models.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RoleSchemaAddModuleCommand : ICommand
    {
        private readonly IModelRole _modelRole;
        private readonly IValidationRunner     _validationRunner;

        public RoleSchemaAddModuleCommand(IModelRole modelRole,
            IValidationRunner validationRunner)
        {
            _modelRole        = modelRole;
            _validationRunner = validationRunner;
        }

        /// <summary>
        /// A required field rather than a property, so an object initializer must set it; it is
        /// handed unchanged to SchemaPermissions.AddModule.
        /// </summary>
        public required ModuleName Module;

        public void Execute() => _validationRunner.RunAndValidate(DoExecute);

        private void DoExecute() =>
            _modelRole.Permissions.SchemaPermissions.AddModule(Module);

        public void Revert()
        {
        }
    }
}
