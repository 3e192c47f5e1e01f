/*
 * Three kinds of warehouse login user and a Match extension that runs the handler for the user's
 * runtime type.
 */
using System.Security.Principal;

namespace ObmeDor.Core.Warehouse
{
    public sealed class WindowsUser : IUser
    {
        /// <summary>
        /// Only the Windows user carries a SecurityIdentifier besides its name.
        /// </summary>
        public SecurityIdentifier Sid { get; }
        public string UserName { get; }

        public WindowsUser(SecurityIdentifier sid, string userName)
        {
            Sid = sid;
            UserName = userName;
        }
    }

    public sealed class AzureUser : IUser
    {
        public string UserName { get; }

        public AzureUser(string userName)
        {
            UserName = userName;
        }
    }

    public sealed class SqlUser : IUser
    {
        public string UserName { get; }
        public string Password { get; }

        public SqlUser(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }
    }

    public static class UserExtensions
    {
        public static T Match<T>(this IUser user,
            System.Func<SqlUser, T> sqlUser,
            System.Func<WindowsUser, T> windowsUser,
            System.Func<AzureUser, T> azureUser)
        {
            // Each sealed type matches only its own case; any other IUser, or null, falls to the
            // default and throws ArgumentOutOfRangeException.
            switch (user)
            {
                case SqlUser userVal:
                    return sqlUser(userVal);
                case WindowsUser userVal:
                    return windowsUser(userVal);
                case AzureUser userVal:
                    return azureUser(userVal);
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(user));
            }
        }
    }
}
