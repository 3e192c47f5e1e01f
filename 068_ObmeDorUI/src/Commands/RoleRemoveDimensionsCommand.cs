/*
 * Removes dimension permissions from a model role, one for each id in CubeDimensionIds, inside the
 * validation runner.
 */
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;
using ObmeDor.UI.Models.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RoleRemoveDimensionsCommand : ICommand
    {
        private readonly IModelRole _role;
        private readonly IValidationRunner             _validationRunner;

        public RoleRemoveDimensionsCommand(IModelRole role,
        IValidationRunner validationRunner)
        {
            _role             = role;
            _validationRunner = validationRunner;
        }

        /// <summary>
        /// Raw ids, each wrapped in a CubeDimensionId when the command executes. An empty array
        /// removes nothing, and a repeated id is passed to RemoveDimensionPermission once for each
        /// time it appears.
        /// </summary>
        public required string[] CubeDimensionIds;

        public void Execute() => _validationRunner.RunAndValidate(DoExecute);

        private void DoExecute()
        {
            foreach (string cubeDimensionId in CubeDimensionIds)
            {
                _role.Permissions.RemoveDimensionPermission(new CubeDimensionId(cubeDimensionId));
            }
        }

        public void Revert()
        {
        }
    }
}
