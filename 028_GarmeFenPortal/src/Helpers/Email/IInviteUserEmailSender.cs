/*
 * Sends invitations to a User as a user, owner or partner; owner invites accept an optional
 * redirect, CC and template.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using Newtonsoft.Json.Linq;

namespace GarmeFen.Portal.Helpers.Email;

public interface IInviteUserEmailSender
{
    Task InviteUser(User user);
    Task InviteOwner(User user, string? redirectPath, string? ccAddress = null, string? templateCode = null, JObject? templateData = null);
    Task InvitePartner(User user);
}
