namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The Azure AD B2C sign-in directory (only what the built code reads: the name the directory gives a user
    /// whose display name it doesn't know).
    /// </summary>
    public static class AzureAdB2CDirectoryAccess
    {
        public const string UnknownName = "unknown";
    }
}
