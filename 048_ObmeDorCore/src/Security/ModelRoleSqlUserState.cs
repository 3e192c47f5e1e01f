/*
 * Holds the settings for a role's SQL user: the create and naming flags, a custom user name and
 * the password.
 */
using Pelvazo.Cryptography.Bouncy;

namespace ObmeDor.Core.Security
{
    public partial class ModelRoleSqlUserState : IModelRoleSqlUserState
    {
        /// <summary>
        /// Each new instance gets its own newly generated password and an empty custom user name.
        /// </summary>
        public ModelRoleSqlUserState()
            : this(
                true,
                true,
                string.Empty,
                new PasswordGenerator(null).GeneratePassword(15, null))
        {
        }

        public bool ShouldCreate { get; set; }

        public bool ShouldUseRoleNameForUserName { get; set; }

        public string CustomUserName { get; set; }

        public string Password { get; set; }
    }
}
