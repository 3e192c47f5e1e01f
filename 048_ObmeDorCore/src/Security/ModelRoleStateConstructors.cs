/*
 * Supplies the full constructors of three partial role state classes. Each constructor assigns its
 * arguments directly to the matching properties, without validation or copying.
 */
using System.Collections.Generic;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Security
{
    // The full constructors of the role state classes (lost from their class files), with the
    // arguments their short constructors and the serialization converters pass.

    public partial class ModelRoleDimensionPermissions
    {
        public ModelRoleDimensionPermissions(CubeDimensionId cubeDimensionId,
                                             ModelRoleDimensionPermissionAttributeInfo attribute,
                                             string friendlyName,
                                             bool filterMeasures,
                                             IReadOnlyList<IModelRoleDimensionPermissionFilter> filterMembers)
        {
            CubeDimensionId = cubeDimensionId;
            Attribute = attribute;
            FriendlyName = friendlyName;
            FilterMeasures = filterMeasures;
            // The filter list is stored as given, so the caller's instance is shared.
            FilterMembers = filterMembers;
        }
    }

    public partial class ModelRoleSqlUserState
    {
        /// <summary>
        /// The user name flag, the custom name and the password are kept exactly as passed, with no
        /// check that they agree.
        /// </summary>
        public ModelRoleSqlUserState(bool shouldCreate, bool shouldUseRoleNameForUserName, string customUserName, string password)
        {
            ShouldCreate = shouldCreate;
            ShouldUseRoleNameForUserName = shouldUseRoleNameForUserName;
            CustomUserName = customUserName;
            Password = password;
        }
    }

    public partial class ModelRoleWarehouseOptionsState
    {
        /// <summary>
        /// The SQL user state object is kept by reference alongside the flag.
        /// </summary>
        public ModelRoleWarehouseOptionsState(IModelRoleSqlUserState sqlUser, bool createAdUsers)
        {
            SqlUser = sqlUser;
            CreateAdUsers = createAdUsers;
        }
    }
}
