using System;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The principal a user id names: the user of that user name, else the user or group whose user name or
    /// directory id (e.g. an object id) it is; null when none.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISecurityPrincipalProvider) })]
    public class DirectorySecurityPrincipalProvider : ISecurityPrincipalProvider
    {
        private readonly IUserDirectory _users;
        private readonly IGroupProvider _groups;

        public DirectorySecurityPrincipalProvider(IUserDirectory users, IGroupProvider groups)
        {
            _users = users;
            _groups = groups;
        }

        public SecurityPrincipal FromId(string userId) =>
            _users.GetUser(userId)
            ?? _users.GetAllUsers().Cast<SecurityPrincipal>().Concat(_groups.GetAllGroups()).FirstOrDefault(principal =>
                string.Equals(principal.UserId, userId, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Convert.ToString(principal.Id), userId, StringComparison.OrdinalIgnoreCase));
    }
}
