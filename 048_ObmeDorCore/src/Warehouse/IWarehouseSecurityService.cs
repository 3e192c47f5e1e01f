using System.Collections.Generic;
using System.Threading;
using Pelvazo.Collections;

namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// Manages warehouse roles, users and their memberships. Role and user names are passed as
    /// plain strings, except role members, which use SqlUserName.
    /// </summary>
    public interface IWarehouseSecurityService
    {
        /// <summary>Create a role in the warehouse.</summary>
        /// <param name="roleName">Name of the role to create in the warehouse.</param>
        /// <param name="permissions">Security permissions to grant to the role.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        void CreateOrUpdateRole(string roleName, IEnumerable<IRolePermission> permissions, CancellationToken cancellationToken);

        /// <summary>
        /// Drops all role<->member relationships, and revokes all permissions.
        /// </summary>
        /// <param name="roleName">The name of the role to reset. It is an error if the role does not exist.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        void ResetRolePermissionsAndMembers(string roleName, CancellationToken cancellationToken);

        /// <summary>
        /// Drops all role<->member relationships.
        /// </summary>
        /// <param name="roleName">The name of the role to remove members from. It is an error if the role does not exist.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        void DropRoleMembers(string roleName, CancellationToken cancellationToken);

        /// <summary>Drops a role from the warehouse.</summary>
        /// <param name="roleName">Name of the role to drop from the warehouse.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        void DropRole(string roleName, CancellationToken cancellationToken);
        /// <summary>
        /// The member must be a name returned by CreateOrUpdateUser, which is the SQL form of the
        /// user.
        /// </summary>
        void AddRoleMember(string roleName, SqlUserName userName, CancellationToken cancellationToken);
        /// <summary>
        /// Check this before ResetRolePermissionsAndMembers or DropRoleMembers, which treat a
        /// missing role as an error.
        /// </summary>
        bool RoleExists(string roleName, CancellationToken cancellationToken);

        /// <summary>Create or update a user.</summary>
        /// <description> Will add the user as a sysadmin if specified.</description>
        /// <param name="user">User to create or update.</param>
        /// <param name="cancellationToken">Support token to monitor for callers request cancellation.</param>
        /// <returns> SQL equivalent of the user name (for pass by values).</returns>
        Maybe<SqlUserName> CreateOrUpdateUser(IUser user, CancellationToken cancellationToken);
        /// <summary>
        /// Takes the plain user name, not the SqlUserName returned by CreateOrUpdateUser.
        /// </summary>
        void DropUser(string userName, CancellationToken cancellationToken);

        bool UserExists(string userName, CancellationToken cancellationToken);
    }
}
