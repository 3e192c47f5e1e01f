/*
 * Adds a dimension permission to a role, built from the cube dimension ID string and a name,
 * inside the validation runner. Both fields must be set at initialization; Revert does nothing.
 */
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RoleAddDimensionCommand : ICommand
    {
        private readonly IModelRole _role;
        private readonly IValidationRunner _validationRunner;

        public required string CubeDimensionId;
        public required string Name;

        public RoleAddDimensionCommand(IModelRole role, IValidationRunner validationRunner)
        {
            _role = role;
            _validationRunner = validationRunner;
        }

        public void Execute()
        {
            _validationRunner.RunAndValidate(DoExecute);
        }

        private void DoExecute()
        {
            // The raw string is wrapped in a CubeDimensionId before the permission is created.
            var cubeDimensionId = new CubeDimensionId(CubeDimensionId);
            _role.Permissions.AddDimensionPermission(new ModelRoleDimensionPermissions(cubeDimensionId, Name));
        }

        public void Revert()
        {
        }
    }
}
