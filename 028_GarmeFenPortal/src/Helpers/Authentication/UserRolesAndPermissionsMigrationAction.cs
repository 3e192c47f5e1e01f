/*
 * Hands the old user's roles and permissions to the new user in every policy. Each policy is
 * checked for the old user in its role mapping and in its permission mapping separately. The
 * policy is saved once if either mapping changed, and left untouched otherwise.
 */
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using Serilog;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.Authentication
{
    [SingleInstance(AsImplementedInterfaces = false)]
    public class UserRolesAndPermissionsMigrationAction : IUserMigrationAction
    {
        private readonly IPolicyAccess _policies;

        public UserRolesAndPermissionsMigrationAction(
            IPolicyAccess policies)
        {
            _policies = policies;
        }

        public void Do(User fromUser, User newUser, ILogger logger)
        {
            MigrateUserRolesAndPermissions(fromUser, newUser, logger);
        }

        private void MigrateUserRolesAndPermissions(User fromUser, User toUser, ILogger logger)
        {
            logger.Information("Migrating user roles and permissions in policies");

            foreach (var policy in _policies.AllPolicies)
            {
                // Both calls run before the test, so permissions are migrated even when roles
                // were; putting the two calls directly into one || would skip the permission call
                // whenever roles had migrated.
                bool anyRolesMigrated = MigrateUserRoles(policy, fromUser, toUser, logger);
                bool anyPermissionsMigrated = MigrateUserPermissions(policy, fromUser, toUser, logger);

                if (anyRolesMigrated || anyPermissionsMigrated)
                {
                    _policies.Save(policy);
                }
            }
        }

        private static bool MigrateUserRoles(Policy policy, User fromUser, User toUser, ILogger logger)
        {
            if (policy.UserRoleMapping.Users.Contains(fromUser))
            {
                logger.Information("Migrating user roles in policy {PolicyId}", policy.Id);

                // The roles are read before RemoveUser below; removing first would lose them.
                var roles = policy.UserRoleMapping[fromUser];
                // The new user is given an entry if needed, and then each of the old user's roles
                // is added to that entry one by one.
                policy.UserRoleMapping.AddUserIfNew(toUser);
                roles.ForEach(r => policy.UserRoleMapping.AddRole(toUser, r));
                policy.UserRoleMapping.RemoveUser(fromUser);
                return true;
            }

            return false;
        }

        private static bool MigrateUserPermissions(Policy policy, User fromUser, User toUser, ILogger logger)
        {
            if (policy.UserPermissionMapping.SecurityPrincipals.Contains(fromUser))
            {
                logger.Information("Migrating user permissions in policy {PolicyId}", policy.Id);

                // The old permission set is read before the old user is removed, then handed to
                // the new user through SetPermissions.
                var permissions = policy.UserPermissionMapping[fromUser];
                policy.UserPermissionMapping.SetPermissions(toUser, permissions);
                policy.UserPermissionMapping.RemoveUser(fromUser);
                return true;
            }

            return false;
        }
    }
}
