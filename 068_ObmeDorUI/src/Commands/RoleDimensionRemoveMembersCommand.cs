/*
 * Removes filter members, matched by ID, from one dimension permission of a role inside the
 * validation runner. Revert does nothing.
 */
using System;
using System.Linq;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RoleDimensionRemoveMembersCommand : ICommand
    {
        private readonly IModelRole _role;
        private readonly IValidationRunner _validationRunner;

        public required CubeDimensionId CubeDimensionId;
        public required Guid[] FilterMembers;

        public RoleDimensionRemoveMembersCommand(IModelRole role, IValidationRunner validationRunner)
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
            // First throws when the role has no permission for CubeDimensionId.
            var dimensions = _role.Permissions.DimensionPermissions.First(p => p.CubeDimensionId == CubeDimensionId);
            var filtered = dimensions.FilterMembers.Where(c => !FilterMembers.Contains(c.Id)).ToArray();
            // The attribute is kept only while members remain: removing both of two members stores
            // an empty array and a null attribute, while removing one keeps the attribute.
            var attribute = filtered.Any() ? dimensions.Attribute : null;
            dimensions.SetFilterMembers(attribute, filtered);
        }

        public void Revert()
        {
        }
    }
}
