using System;

namespace Pelvazo.Security
{
    /// <summary>Windows account names of the form DOMAIN\user.</summary>
    public static class DomainUserNames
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

        /// <summary>
        /// The name in the form DOMAIN\user: surrounding spaces go, and a forward slash between domain and user
        /// becomes a backslash.
        /// </summary>
        public static string FixDomainUserName(this string domainUserName)
        {
            if (domainUserName == null) return null;
            var name = domainUserName.Trim();
            return name.IndexOf('\\') < 0 && name.IndexOf('/') >= 0 ? name.Replace('/', '\\') : name;
        }

        internal static string Combine(string domain, string userName)
            => string.IsNullOrEmpty(domain) ? userName ?? string.Empty : domain + "\\" + userName;
    }
}
