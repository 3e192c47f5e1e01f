namespace Pelvazo.Security
{
    /// <summary>A Windows account to act as: domain, user name and password.</summary>
    public interface IImpersonationCredentials
    {
        string Domain { get; set; }

        string UserName { get; set; }

        string Password { get; set; }
    }

    /// <summary>Credentials held only in memory, never stored.</summary>
    public class TransientImpersonationCredentials : IImpersonationCredentials
    {
        public TransientImpersonationCredentials()
        {
        }

        /// <summary>Takes a user name of the form DOMAIN\user (or a bare user name) and a password.</summary>
        public TransientImpersonationCredentials(string userName, string password)
        {
            Domain = userName.GetDomain();
            UserName = userName.GetUserName();
            Password = password;
        }

        public string Domain { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>DOMAIN\user, or the user name alone when there is no domain; never the password.</summary>
        public override string ToString() => DomainUserNameExtensions.DomainUserName(Domain, UserName);
    }
}
