namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Holds the username and password for an SQL Server user.
    /// </summary>
    public interface ISqlUserCredentials
    {
        /// <summary>
        /// The username of the user.
        /// </summary>
        string Username { get; }

        /// <summary>
        /// The password of the user.
        /// </summary>
        string Password { get; }
    }
}
