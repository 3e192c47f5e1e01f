/*
 * Invites users by email address, either for a global policy or for an organization with role ids.
 * It also invites owners, with an optional redirect, CC and template. Partners and
 * admin-or-partner invites use a partner email domain. It also accepts an invitation token for a
 * User.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers;

using System.Threading.Tasks;
using Pelvazo.Attributes;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

public interface IUserInvitationEmailService
{
    Task<User> InviteUserForGlobalPolicy(string emailAddress, IEnumerable<Guid> roleIds, Policy policy);
    Task<User> InviteUserForOrg(string emailAddress, IEnumerable<Guid> roleIds, IOrganization organization);
    Task AcceptInvitation(User user, string invitationToken);

    Task InviteOwner(string emailAddress, [CanBeNull] string? redirectPath = null, [CanBeNull] string? ccAddress = null);
    Task InviteOwnerWithTemplate(string emailAddress, string? redirectPath, string? ccAddress, string templateCode, JObject templateData);
    Task<User> InvitePartner(string userName, string partnerEmailDomain);
    Task<User> InviteAdminOrPartner(string userName, string partnerEmailDomain);
}
