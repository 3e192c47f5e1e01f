/*
 * Provides the current user from the static User.CurrentUser. When that is null, a warning with
 * the current stack trace is logged and null is still returned.
 */
using System;
using Serilog;

namespace GarmeFen.Core.Security
{
    public class StaticUserProvider : IUserProvider
    {
        public bool UserAvailable => User.CurrentUser != null;

        /// <summary>
        /// Check UserAvailable first: this property can return null.
        /// </summary>
        public User User => UserProvider.AssertNotNull(User.CurrentUser);
    }

    internal static class UserProvider
    {
        public static User AssertNotNull(User user)
        {
            if (user == null)
            {
                try
                {
                    // Throws and catches at once so the logged exception carries the caller's
                    // stack, captured through Environment.StackTrace.
                    throw new MissingUserException("No user", Environment.StackTrace);
                }
                catch (Exception e)
                {
                    Log.Warning(e, "Returned null from IUserProvider");
                }
            }

            return user;
        }
    }

    class MissingUserException : Exception
    {
        public MissingUserException(string message, string stackTrace) : base(message)
        {
            // Reports the captured stack instead of the throw site, which would only show
            // AssertNotNull.
            StackTrace = stackTrace;
        }

        public override string StackTrace { get; }
    }
}
