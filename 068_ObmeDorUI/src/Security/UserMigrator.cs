/*
 * Moves everything held by a profile's user to a new user by running a list of migration actions
 * and then transferring the profile itself. The public constructor fixes the list and its order:
 * model owners, publication rules, resource properties, then roles and permissions. Create builds
 * a migrator around any list the caller supplies.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Serilog;
using ObmeDor.UI.Security;
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers.Authentication
{
    /// <summary>
    /// Runs each migration action in a fixed order, then hands the profile to the new user.
    /// (Moved from the portal, 028: it takes the modeller's model-owners action.)
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUserMigrator) })]
    public class UserMigrator : IUserMigrator
    {
        private readonly IProfileOwnershipHelper _profileOwnership;
        private readonly IReadOnlyList<IUserMigrationAction> _userMigrationActions;

        public UserMigrator(
            IProfileOwnershipHelper profileOwnership,
            ModelOwnersMigrationAction modelOwnersMigrationAction,
            PublicationRulesUsersMigrationAction publicationRulesUsersMigrationAction,
            ResourcePropertiesUsersMigrationAction resourcePropertiesUsersMigrationAction,
            UserRolesAndPermissionsMigrationAction userRolesAndPermissionsMigrationAction
            ) : this(profileOwnership, new IUserMigrationAction[]
            {
                modelOwnersMigrationAction,
                publicationRulesUsersMigrationAction,
                resourcePropertiesUsersMigrationAction,
                userRolesAndPermissionsMigrationAction,
            })
        {
        }

        private UserMigrator(IProfileOwnershipHelper profileOwnership,
            IReadOnlyList<IUserMigrationAction> userMigrationActions)
        {
            _profileOwnership = profileOwnership;
            _userMigrationActions = userMigrationActions;
        }

        public void MigrateUser(IProfile profile, User newUser, ILogger logger)
        {
            // The old user is captured before any action runs or ownership moves, so every action
            // receives the same original user.
            var currentUser = profile.User;

            // Actions run one after another; an exception from one stops the remaining actions and
            // the ownership transfer.
            foreach (var userMigrationAction in _userMigrationActions)
            {
                userMigrationAction.Do(currentUser, newUser, logger);
            }

            // Ownership is taken last, after all references have been moved. The as cast yields
            // null when the profile is not a Profile instance.
            _profileOwnership.TakeOwnership(profile as Profile, newUser);
        }

        // Builds a migrator through the private constructor around a caller-chosen list of
        // actions, which run in the list's order.
        public static UserMigrator Create(IProfileOwnershipHelper profileOwnership,
            IReadOnlyList<IUserMigrationAction> userMigrationActions)
        {
            return new UserMigrator(profileOwnership, userMigrationActions);
        }
    }
}
