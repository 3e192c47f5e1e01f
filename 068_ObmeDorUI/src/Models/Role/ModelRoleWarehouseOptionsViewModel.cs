using Pelvazo.Attributes;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Models.Role
{
    /// <summary>
    ///     Class to be used in object updates to update a ModelRoleWarehouseOptionsModel instance
    /// </summary>
    [UsedInTypeScript]
    public class ModelRoleWarehouseOptionsViewModel
    {
        /// <summary>
        /// The view model holds no state of its own. Every property reads and writes straight
        /// through to the role.
        /// </summary>
        public ModelRoleWarehouseOptionsViewModel(IModelRole role) => _role = role;

        /// <summary>
        ///     Indicates whether to create a SqlServer authenticated user for the role on the data warehouse.
        /// </summary>
        public bool CreateSqlUser
        {
            get => WarehouseOptions.CreateSqlUser;
            set => WarehouseOptions.CreateSqlUser = value;
        }

        /// <summary>
        ///     Indicates whether to create an Active Directory user for the role on the data warehouse.
        /// </summary>
        public bool CreateAdUsers
        {
            get => WarehouseOptions.CreateAdUsers;
            set => WarehouseOptions.CreateAdUsers = value;
        }

        /// <summary>
        ///     Gets an instance of a ModelRoleSqlUserViewModel that can be updated with new values for SQL users
        /// </summary>
        /// <see cref="IModelRoleSqlUser" />
        public ModelRoleSqlUserViewModel SqlUser => new ModelRoleSqlUserViewModel(_role);

        /// <see cref="IModelRoleWarehouseOptions" />
        private IModelRoleWarehouseOptions WarehouseOptions => _role.WarehouseOptions;

        #region private instance fields

        private readonly IModelRole _role;

        #endregion
    }

    /// <summary>
    ///     A class to be used in object updates to update the IModelRoleSqlUser sub object of an IModel role
    /// </summary>
    [UsedInTypeScript]
    public class ModelRoleSqlUserViewModel
    {
        public ModelRoleSqlUserViewModel(IModelRole role) => _role = role;

        /// <summary>
        ///     If set to true, the SQL user name will be the same as the role name.
        ///     If set to false, the UserName will be set to the current role name.
        ///     <see cref="IModelRoleSqlUser.SetUserName" />
        /// </summary>
        public bool ShouldUseRoleNameForUserName
        {
            get => SqlUser.IsUserNameFromRoleName;
            set
            {
                // Setting true ties the user name to the role name. Setting false copies the
                // current role name in as a fixed user name, so the name stays the same until it
                // is edited.
                if (value)
                    SqlUser.UseRoleNameForUserName();
                else
                    SqlUser.SetUserName(_role.Name);
            }
        }

        /// <summary>
        ///     The UserName to use when creating the SQL user
        ///     <see cref="IModelRoleSqlUser.SetUserName" />
        /// </summary>
        public string UserName
        {
            get => SqlUser.UserName;
            // Assigning a user name goes through SetUserName, the same call that
            // ShouldUseRoleNameForUserName uses when it is set to false.
            set => SqlUser.SetUserName(value);
        }

        /// <summary>
        ///     The Password to use when creating this SQL user.
        /// </summary>
        public string Password
        {
            get => SqlUser.Password;
            set => SqlUser.Password = value;
        }

        /// <see cref="IModelRoleSqlUser" />
        private IModelRoleSqlUser SqlUser => _role.WarehouseOptions.SqlUser;

        #region private instance fields

        private readonly IModelRole _role;

        #endregion
    }
}
