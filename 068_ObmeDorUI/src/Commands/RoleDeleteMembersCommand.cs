/*
 * Removes each listed member ID from a role, one call per ID, inside the validation runner. An
 * empty array makes no calls. Revert does nothing.
 */
using System;
using ObmeDor.Core.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RoleDeleteMembersCommand : ICommand
    {
        private readonly IModelRole _roleImplementation;
        private readonly IValidationRunner _validationRunner;

        public RoleDeleteMembersCommand(IModelRole modelRole, IValidationRunner validationRunner)
        {
            _roleImplementation = modelRole;
            _validationRunner = validationRunner;
        }

        public required Guid[] MemberIds { get; set; }

        public void Execute()
        {
            _validationRunner.RunAndValidate(InnerExecute);
        }

        private void InnerExecute()
        {
            foreach (var memberId in MemberIds)
            {
                _roleImplementation.RemoveMember(memberId);
            }
        }

        public void Revert()
        {
        }
    }
}
