/*
 * Chooses a role's SQL user name either from the role's name provider or from a custom value kept
 * in the state, and passes the password through to that state.
 */
namespace ObmeDor.Core.Security
{
    public class ModelRoleSqlUser : IModelRoleSqlUser
    {
        private readonly IModelRoleSqlUserState _state;
        private readonly IModelRoleNameProvider _nameProvider;

        public ModelRoleSqlUser(IModelRoleSqlUserState state, IModelRoleNameProvider nameProvider)
        {
            _state = state;
            _nameProvider = nameProvider;
        }

        /// <summary>
        /// The role name is read from the provider at call time, so it follows the role's current
        /// name.
        /// </summary>
        public string UserName => _state.ShouldUseRoleNameForUserName ? _nameProvider.Name : _state.CustomUserName;

        public string Password
        {
            get => _state.Password;
            set => _state.Password = value;
        }

        public bool IsUserNameFromRoleName => _state.ShouldUseRoleNameForUserName;

        public void UseRoleNameForUserName()
        {
            _state.ShouldUseRoleNameForUserName = true;
            // The custom name is cleared so that an old value does not stay behind while the role
            // name is in use.
            _state.CustomUserName = string.Empty;
        }

        public void SetUserName(string userName)
        {
            _state.ShouldUseRoleNameForUserName = false;
            _state.CustomUserName = userName;
        }
    }
}
