/*
 * Adapts a Microsoft Graph directory, reached through ICachedMicrosoftGraphApiDirectoryAccess, to
 * the IDirectoryAccess contract by turning Graph users and groups into Pelvazo User and Group
 * objects. Search, lookup and membership calls go to the graph field, and their results pass
 * through ToPelvazoUser or ToPelvazoGroup, which stamp each ClaimsId with the tenant from
 * ISecurityConfiguration. Group arguments are resolved by GetAzureGroup, which accepts a ClaimsId
 * or a display-name string. Identity lookups prefer an object-id claim and fall back to the
 * identity's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Text;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// One instance is shared by all callers; its two fields are set only in the constructor and
    /// only read afterwards.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(AsImplementedInterfaces = false)]
    public class EntraIDMicrosoftGraphDirectoryAccess: IDirectoryAccess
    {
        private ISecurityConfiguration config;
        private ICachedMicrosoftGraphApiDirectoryAccess graph;

        public EntraIDMicrosoftGraphDirectoryAccess(ISecurityConfiguration config, ICachedMicrosoftGraphApiDirectoryAccess graph)
        {
            this.config = config;
            this.graph = graph;
        }

        public async Task<IEnumerable<User>> FindAllUsers(CancellationToken cancellationToken)
        {
            var users = await graph.FindAllUsersAsync(null, cancellationToken).ConfigureAwait(false);
            return users.Select<Microsoft.Graph.Models.User, User>(ToPelvazoUser);
        }

        /// <summary>
        /// Differs from FindAllUsers only by passing searchFilter instead of null; Select is
        /// deferred, so ToPelvazoUser runs each time the returned sequence is enumerated.
        /// </summary>
        public async Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter, CancellationToken cancellationToken)
        {
            var users = await graph.FindAllUsersAsync(searchFilter, cancellationToken).ConfigureAwait(false);
            return users.Select<Microsoft.Graph.Models.User, User>(ToPelvazoUser);
        }

        public async Task<IEnumerable<User>> GetAllUsersInGroup(Group group, CancellationToken cancellationToken)
        {
            var azureGroup = await GetAzureGroup(group.Id, cancellationToken).ConfigureAwait(false);
            // An unresolvable group id yields an empty list rather than null, so callers can
            // enumerate the result directly; GetAllSubgroups does the same with Enumerable.Empty.
            if (azureGroup == null)
                return new List<User>();
            var members = await graph.GetAllGroupMembersAsync(azureGroup, cancellationToken).ConfigureAwait(false);
            return members.Select<Microsoft.Graph.Models.User, User>(ToPelvazoUser);
        }

        public async Task<IEnumerable<Group>> GetAllSubgroups(Group group, CancellationToken cancellationToken)
        {
            var azureGroup = await GetAzureGroup(group.Id, cancellationToken).ConfigureAwait(false);
            if (azureGroup == null)
                return Enumerable.Empty<Group>();
            var groups = await graph.GetAllSubGroupsAsync(azureGroup, cancellationToken).ConfigureAwait(false);
            return groups.Select<Microsoft.Graph.Models.Group, Group>(ToPelvazoGroup);
        }

        public async Task<User> GetPelvazoUser(string userName, CancellationToken cancellationToken)
        {
            // Null or empty names return null before any Graph call; a name Graph cannot find also
            // returns null.
            if (userName.IsNullOrEmpty())
                return null;
            var user = await graph.GetUserByNameAsync(userName, cancellationToken).ConfigureAwait(false);
            if (user == null)
                return null;
            return ToPelvazoUser(user);
        }

        /// <summary>
        /// When the identity is a ClaimsIdentity carrying an objectidentifier or oid claim, the
        /// lookup goes by that object id first; if no user is found, or no such claim exists, it
        /// falls back to a lookup by userId.Name.
        /// </summary>
        public async Task<User> GetPelvazoUser(IIdentity userId, CancellationToken cancellationToken)
        {
            if (userId is ClaimsIdentity claimsUser)
            {
                if (claimsUser.HasClaim(c => c.Type == "http://schemas.microsoft.com/identity/claims/objectidentifier"
                                             || c.Type == "oid"))
                {
                    // The ObjectId() value wins unless it is null or NullIfEmpty turns it into
                    // null, in which case the first oid claim's value is used.
                    string userObjectId = claimsUser.ObjectId().NullIfEmpty()
                                          ?? claimsUser.Claims.FirstOrDefault(c => c.Type == "oid")?.Value;
                    var user = await graph.GetUserByIdAsync(userObjectId, cancellationToken).ConfigureAwait(false);
                    return user != null ? ToPelvazoUser(user) : await GetPelvazoUser(userId.Name, cancellationToken).ConfigureAwait(false);
                }
            }
            return await GetPelvazoUser(userId.Name, cancellationToken).ConfigureAwait(false);
        }

        public async Task<bool> IsInGroup(SecurityPrincipal principal, Group group, CancellationToken cancellationToken)
        {
            // Only a ClaimsId principal checked against a ClaimsId group with a non-null ObjectId
            // can match; every other combination returns false without calling Graph.
            if (principal.Id is ClaimsId principalId
                && group.Id is ClaimsId groupId && (groupId.ObjectId != null))
            {
                // With the CacheAzureADGroups switch on, the principal's group ids are fetched
                // through GroupsAsync and searched locally; otherwise IsInGroupAsync is asked
                // about this single pair.
                if (CoreSwitch.CacheAzureADGroups.Enabled)
                    return (await graph.GroupsAsync(principalId.ObjectId, cancellationToken).ConfigureAwait(false))
                        .Contains(groupId.ObjectId);

                return await graph.IsInGroupAsync(principalId.ObjectId, groupId.ObjectId, cancellationToken).ConfigureAwait(false);
            }

            return false;
        }

        public async Task<IEnumerable<Group>> FindGroupsByName(string filter, CancellationToken cancellationToken)
        {
            var groups = await graph.FindAllGroupsAsync(filter, cancellationToken).ConfigureAwait(false);
            return groups.Select<Microsoft.Graph.Models.Group, Group>(ToPelvazoGroup);
        }

        public async Task<IEnumerable<Group>> FindAllGroups(CancellationToken cancellationToken)
        {
            var groups = await graph.FindAllGroupsAsync(null, cancellationToken).ConfigureAwait(false);
            return groups.Select<Microsoft.Graph.Models.Group, Group>(ToPelvazoGroup);
        }

        public async Task<Group> GetGroup(object groupId, CancellationToken cancellationToken)
        {
            var group = await GetAzureGroup(groupId, cancellationToken).ConfigureAwait(false);
            // A group that GetAzureGroup cannot resolve comes back as null rather than an
            // exception.
            return group != null ? ToPelvazoGroup(group) : null;
        }

        private async Task<Microsoft.Graph.Models.Group> GetAzureGroup(object groupId, CancellationToken cancellationToken)
        {
            // A ClaimsId is looked up by object id and a string by display name; any other type,
            // including null, matches neither pattern and gives null.
            switch (groupId)
            {
                case ClaimsId claimsId:
                    var group = await graph.GetGroupByIdAsync(claimsId.ObjectId, cancellationToken).ConfigureAwait(false);
                    return group;
                case string groupName:
                    return await graph.GetGroupByDisplayNameAsync(groupName, cancellationToken).ConfigureAwait(false);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Login name and email both come from UserPrincipalName, while the contact address is
        /// taken separately below.
        /// </summary>
        private User ToPelvazoUser(Microsoft.Graph.Models.User user)
        {
            var name = user.DisplayName;
            var loginName = user.UserPrincipalName;
            var email = user.UserPrincipalName;
            var userId = new ClaimsId
            {
                ObjectId = user.Id,
                OriginalIssuer = this.TenantId,
                Name = user.UserPrincipalName
            };
            // Mail is preferred; when it yields nothing the first OtherMails entry is used, and if
            // OtherMails is null or empty the address ends up null.
            var emailAddress = user.Mail.NullIfEmpty() ?? user.OtherMails?.FirstOrDefault();

            return new User(name, loginName, email, userId, emailAddress);
        }

        private Group ToPelvazoGroup(Microsoft.Graph.Models.Group group)
        {
            // DisplayName fills both leading constructor arguments and the ClaimsId Name, with the
            // Graph id and tenant set as in ToPelvazoUser.
            return new Group(
                group.DisplayName,
                group.DisplayName,
                new ClaimsId
                {
                    ObjectId = group.Id,
                    Name = group.DisplayName,
                    OriginalIssuer = this.TenantId
                });
        }

        /// <summary>
        /// Read from config on every mapping, so each ClaimsId carries the tenant configured at
        /// that moment.
        /// </summary>
        private string TenantId => config.OpenIdConnectTenant;

        /// <summary>
        /// A composite format string with one {0} placeholder; nothing in this class fills it.
        /// </summary>
        public static string Authority => @"https://login.microsoftonline.com/{0}";
    }
}
