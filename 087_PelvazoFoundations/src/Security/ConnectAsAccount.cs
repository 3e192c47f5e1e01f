namespace Pelvazo.Security
{
    /// <summary>The account a connection to a server runs as.</summary>
    public enum ConnectAsAccount
    {
        /// <summary>The account the process runs as; no impersonation.</summary>
        Standard,
        /// <summary>Another Windows account, given by its credentials.</summary>
        Alternate,
        /// <summary>The application pool's account (the name stored by old versions for <see cref="Standard"/>).</summary>
        ApplicationPoolUser,
        /// <summary>The account of the user making the request, as the thread already runs.</summary>
        CurrentUser,
    }
}
