namespace Pelvazo.Security
{
    /// <summary>Windows account names of the form DOMAIN\user.</summary>
    public static class DomainUserNameExtensions
    {
        /// <summary>The domain part of DOMAIN\user; empty when there is none.</summary>
        public static string GetDomain(this string domainUserName)
        {
            if (string.IsNullOrEmpty(domainUserName)) return string.Empty;
            var index = domainUserName.IndexOf('\\');
            return index < 0 ? string.Empty : domainUserName.Substring(0, index);
        }

        /// <summary>The user part of DOMAIN\user; the whole name when there is no domain.</summary>
        public static string GetUserName(this string domainUserName)
        {
            if (string.IsNullOrEmpty(domainUserName)) return domainUserName ?? string.Empty;
            var index = domainUserName.IndexOf('\\');
            return index < 0 ? domainUserName : domainUserName.Substring(index + 1);
        }

        /// <summary>DOMAIN\user, or the user name alone when there is no domain.</summary>
        public static string DomainUserName(string domain, string userName)
            => string.IsNullOrEmpty(domain) ? userName ?? string.Empty : domain + "\\" + userName;

        /// <summary>The credentials' account as DOMAIN\user.</summary>
        public static string DomainUserName(this IImpersonationCredentials credentials)
            => DomainUserName(credentials.Domain, credentials.UserName);
    }
}
