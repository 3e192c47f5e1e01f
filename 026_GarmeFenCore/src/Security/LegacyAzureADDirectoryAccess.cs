namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The legacy Azure AD (Graph API) directory's sign-in authority, a format taking the tenant id (the same authority
    /// the Microsoft Graph directory accesses give).
    /// </summary>
    public static class LegacyAzureADDirectoryAccess
    {
        public static string Authority => "https://login.microsoftonline.com/{0}";
    }
}
