namespace Pelvazo.Security
{
    /// <summary>A Windows account name of the form DOMAIN\user, split into its domain and user parts.</summary>
    public class LogonInfo
    {
        public LogonInfo(string domainUserName)
        {
            Domain = domainUserName.GetDomain();
            User = domainUserName.GetUserName();
        }

        /// <summary>The domain (or machine) part; empty when the name has none.</summary>
        public string Domain { get; }

        public string User { get; }
    }
}
