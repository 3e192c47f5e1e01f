/*
 * Route token keys held as string constants; being const, each value is copied into every assembly
 * that uses it at compile time, so a changed value reaches those assemblies only after they are
 * rebuilt.
 */
namespace Pelvazo.Web.Core.Api 
{
    public static class RouteTokens
    {
        public const string EnableRibbon = "enableRibbon";
        /// <summary>
        /// The value differs from the member name, so a text search for the name misses the key.
        /// </summary>
        public const string ShouldRedirectToOrganizationRoute = "shouldRedirectToOrganization";
        /// <summary>
        /// Value and member name differ here too; search for the value when tracing this key.
        /// </summary>
        public const string RouteParamsHasOrganization = "shouldUseOrganizationFromUrl";
        public const string AllowAnonymous = "allowAnonymous";
        public const string BypassIdentityValidation = "bypassIdentityValidation";
        public const string AllowPreStartup = "allowPreStartup";
        public const string EntryPath = "entryPath";
        /// <summary>
        /// The value is shorter than the member name.
        /// </summary>
        public const string AllowViewersAccess = "allowViewers";
        public const string RedirectToRouteName = "redirectToRouteName";
        public const string NewUserSetup = "newUserSetup";
        public const string CanBeEmbedded = "canBeEmbedded";
        public const string NoAntiForgery = "noAntiForgery";
        public const string AllowApiUser = "allowApiUser";
        public const string SingleOrganization = "singleOrganization";
        public const string FeatureSwitch = "featureSwitch";
        public const string LowLogLevel = "lowLogLevel";
        public const string MicrosoftAppAuth = "microsoftAppAuth";
    }
}
