namespace ObmeDor.UI.ModelSecurity.RoleMember;

/// <summary>
/// Formats Entra ID user identities for display in the role-member picker.
/// </summary>
internal static class EntraIdUserFormatting
{
    /// <summary>
    /// Builds the user-facing display name as "DisplayName (UserPrincipalName)".
    /// Falls back to the UserPrincipalName when the Entra ID user has no display name.
    /// </summary>
    public static string FriendlyName(string displayName, string userPrincipalName)
    { 
        // Only null falls back to the principal name. An empty display name still gives " (upn)",
        // e.g. "" and "a@b" give " (a@b)".
        if (displayName is null)
        {
            return userPrincipalName;
        }

        return $"{displayName} ({userPrincipalName})";
    }
}
