/*
 * Adds a member to a role inside the validation runner. The member is built from its name,
 * friendly name, member type and provider ID string, with the provider ID wrapped in a ProviderId.
 * All four properties must be set at initialization; Revert does nothing.
 */
using ObmeDor.Core.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RoleAddMemberCommand : ICommand
    {
        private readonly IModelRole _roleImplementation;
        private readonly IValidationRunner _validationRunner;

        public RoleAddMemberCommand(IModelRole modelRole, IValidationRunner validationRunner)
        {
            _roleImplementation = modelRole;
            _validationRunner = validationRunner;
        }

        public required string ProviderId { get; set; }

        public required string Name { get; set; }

        public required string FriendlyName { get; set; }

        public required string MemberType { get; set; }

        public void Execute()
        {
            _validationRunner.RunAndValidate(InnerExecute);
        }

        private void InnerExecute()
        {
            _roleImplementation.AddMember(new ModelRoleMember(Name, FriendlyName, MemberType, new ProviderId(ProviderId)));
        }

        public void Revert()
        {
        }
    }
}
