using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers.Authentication
{
    /// <summary>
    /// Replaces a directory description with the default authentication label when it matches the
    /// provisioned tenant, so that tenant is not shown under its own name.
    /// </summary>
    public class B2CDirectoryMasker : IB2CDirectoryMasker
    {
        private ProvisionedAuthenticationConfiguration _provisionedAuthenticationConfiguration;

        public B2CDirectoryMasker(ProvisionedAuthenticationConfiguration provisionedAuthenticationConfiguration)
        {
            _provisionedAuthenticationConfiguration = provisionedAuthenticationConfiguration;
        }

        public string MaskB2CDirectory(string directoryDescription)
        {
            // Value may be null when nothing is provisioned, and then the description is returned
            // unchanged.
            var configuredAzureAdB2CTenant = _provisionedAuthenticationConfiguration.Value?.OpenIdConnectTenant;

            // Plain ordinal equality, so a description that differs only in case is not masked.
            if (configuredAzureAdB2CTenant != null && directoryDescription == configuredAzureAdB2CTenant)
            {
                // The directory description is the same as the configured AzureADB2C tenant, 
                // because the description can be any name typed in by the user on the azure tenant settings.
                // If the directory description matches the configured AzureADB2C tenant, we want to mask it and return it as the default one - "Default Authentication"
                // if not - return the directory description

                return Core.Security.SecurityText.DefaultAuthentication;
            }

            return directoryDescription;
        }
    }
}
