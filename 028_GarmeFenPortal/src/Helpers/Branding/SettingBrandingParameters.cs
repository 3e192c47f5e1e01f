/*
 * Supplies branding values, preferring the system branding parameters and falling back to embedded
 * defaults one property at a time. Each property reads SystemBrandingParametersSafe, which yields
 * null when the system source throws a SqlException; the null-coalescing operator then picks the
 * embedded value. A property also falls back when the system object exists but that one value is
 * null, so a single call site can see a mix of system and embedded values. The class is registered
 * as a single instance for IBrandingParameters.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers.Branding
{
    [SingleInstance(As = new[] {typeof(IBrandingParameters)})]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class SettingBrandingParameters : IBrandingParameters
    {
        private readonly IEmbeddedBrandingParameters _embedded;
        private readonly BrandingParameters _systemBrandingParameters;

        public SettingBrandingParameters(
            IEmbeddedBrandingParameters embedded,
            BrandingParameters systemBrandingParameters)
        {
            _embedded = embedded;
            _systemBrandingParameters = systemBrandingParameters;
        }

        // For example, if reading the database throws a SqlException, the getter returns null and
        // DefaultDarkBrandColor returns the embedded colour. If the system value is a non-null
        // string, that string wins.
        public string DefaultDarkBrandColor      => SystemBrandingParametersSafe?.DefaultDarkBrandColor      ?? _embedded.DefaultDarkBrandColor;
        public string DefaultLightHighlightColor => SystemBrandingParametersSafe?.DefaultLightHighlightColor ?? _embedded.DefaultLightHighlightColor;
        public string DefaultDarkHighlightColor  => SystemBrandingParametersSafe?.DefaultDarkHighlightColor  ?? _embedded.DefaultDarkHighlightColor;
        public string BrandId                    => SystemBrandingParametersSafe?.BrandId                    ?? _embedded.BrandId;
        public string HelpBaseUrl                => SystemBrandingParametersSafe?.HelpBaseUrl                ?? _embedded.HelpBaseUrl;
        public string KnowledgeBaseUrl           => SystemBrandingParametersSafe?.KnowledgeBaseUrl           ?? _embedded.KnowledgeBaseUrl;
        public string DataGatewayPackageId       => SystemBrandingParametersSafe?.DataGatewayPackageId       ?? _embedded.DataGatewayPackageId;
        public string ApplicationName            => SystemBrandingParametersSafe?.ApplicationName            ?? _embedded.ApplicationName;

        public DefaultImagePackage DefaultImagePackage   => SystemBrandingParametersSafe?.DefaultImagePackage   ?? _embedded.DefaultImagePackage;
        public EmailTemplate EmailTemplate               => SystemBrandingParametersSafe?.EmailTemplate           ?? _embedded.EmailTemplate;
        public bool UsePelvazoBrandedDataSources             => SystemBrandingParametersSafe?.UsePelvazoBrandedDataSources ?? _embedded.UsePelvazoBrandedDataSources;
        // ColorScheme has no embedded fallback, so it is null whenever the system parameters are
        // unavailable or lack a value.
        public string ColorScheme                        => SystemBrandingParametersSafe?.ColorScheme;
        
        private JsonBrandingParameters SystemBrandingParametersSafe
        {
            get
            {
                // Only SqlException is caught; any other exception from reading the value
                // propagates to whoever read the property.
                try
                {
                    return _systemBrandingParameters.Value;
                }
                catch (System.Data.SqlClient.SqlException)
                {
                    // Missing database objects and can use embedded values
                    return null;
                }
            }
        }
    }
}
