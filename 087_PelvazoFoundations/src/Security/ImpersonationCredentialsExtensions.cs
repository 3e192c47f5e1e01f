namespace Pelvazo.Security
{
    /// <summary>
    /// Whether credentials hold no account (085's connection details clear the domain and user of
    /// credentials that aren't empty).
    /// </summary>
    public static class ImpersonationCredentialsExtensions
    {
        public static bool IsEmpty(this IImpersonationCredentials credentials)
            => credentials == null || (string.IsNullOrEmpty(credentials.UserName) && string.IsNullOrEmpty(credentials.Password));
    }
}
