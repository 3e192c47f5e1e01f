/*
 * Collects user, profile, theme, branding and routing details from ten injected services into one
 * ClientConsumerVariables object, exposed as a client object with the id "ConsumerVariables". All
 * work happens in Build, which reads every service on each call and uses three private helpers:
 * GetHomepage and IsViewerUser choose flags from the profile and policies, and ResourcePath turns
 * a resource id into an escaped path. The cache-related members return null, an empty key and the
 * default expire type, and OverridesExisting is true.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Resources.Themes;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Models
{
    [NoAutomaticRegistration]
    public class ConsumerVariablesClientObjectBuilder : IClientObjectBuilder
    {
        private readonly IThemeManager themeManager;
        private readonly IUserProvider user;
        private readonly IResourcePathFactory resourcePathFactory;
        private readonly IClientResourceTypeInfoProvider resourceTypeInfoProvider;
        private readonly IAuthenticationMechanism authentication;
        private readonly FormattedUserDetails formattedUserDetails;
        private readonly IFormattedApplicationInformation applicationInfo;
        private readonly IOrganizationScopedProfile profile;
        private readonly IOrganization organization;
        private readonly IUrlResolver urlResolver;

        public ConsumerVariablesClientObjectBuilder(IThemeManager themeManager, IUserProvider user, IResourcePathFactory resourcePathFactory, IClientResourceTypeInfoProvider resourceTypeInfoProvider, IAuthenticationMechanism authentication, FormattedUserDetails formattedUserDetails, IFormattedApplicationInformation applicationInfo, IOrganizationScopedProfile profile, IOrganization organization, IUrlResolver urlResolver)
        {
            this.themeManager = themeManager;
            this.user = user;
            this.resourcePathFactory = resourcePathFactory;
            this.resourceTypeInfoProvider = resourceTypeInfoProvider;
            this.authentication = authentication;
            this.formattedUserDetails = formattedUserDetails;
            this.applicationInfo = applicationInfo;
            this.profile = profile;
            this.organization = organization;
            this.urlResolver = urlResolver;
        }

        /// <summary>
        /// The key under which the built object is exposed; OverridesExisting below is true for
        /// this id.
        /// </summary>
        public string Id { get { return "ConsumerVariables"; } }
        /// <summary>
        /// No cache dependency, the default expire type and an empty key are returned, so these
        /// members carry no caching setup of their own.
        /// </summary>
        public PelvazoCacheDependency CacheDependency { get { return null; } }
        public CacheExpireType CacheExpireType { get { return default(CacheExpireType); } }
        public string CacheKey { get { return string.Empty; } }
        public bool OverridesExisting { get { return true; } }

        public object Build()
        {
            // Computed once because both IsLoggedIn and CanLogout depend on it; a guest user
            // counts as not logged in.
            var isLoggedIn = !formattedUserDetails.IsGuestUser;
            // PersonalResourcePath stays null when the profile has no personal folder, so its Id
            // is never read in that case. CanLogout needs both inputs: a guest on a mechanism that
            // allows logout gets false. ServiceWorkerUrl has trailing slashes trimmed, so
            // "/x/ServiceWorker/" becomes "/x/ServiceWorker".
            ClientConsumerVariables variables = new ClientConsumerVariables
            {
                ThemeComponents = themeManager.ClientComponents(),
                Homepage = GetHomepage(),
                PersonalResourcePath = profile.PersonalFolder == null ? null : ResourcePath(profile.PersonalFolder.Id),
                ResourceTypes = resourceTypeInfoProvider.ResourceTypes,
                UserDetails = formattedUserDetails,
                ApplicationInfo = applicationInfo,
                JewelUrl = urlResolver.Action("LogoDarkBackground", "Branding", new {PageKey.Current}),
                IsViewerUser = IsViewerUser(),
                IsApiUser = user.User.IsApiUser,
                IsLoggedIn = isLoggedIn,
                CanLogout = authentication.CanLogout && isLoggedIn,
                DesignerUrl = urlResolver.RouteUrl("Design", new Dictionary<string, object> {{"organization", organization.Name.DefaultCultureValue}}),
                ServiceWorkerUrl = urlResolver.Action("ServiceWorker", "Content").TrimEnd('/')
            };

            return variables;
        }

        /// <summary>
        /// A viewer is a user mapped in neither the global nor the organization policy who is also
        /// not a support user; being mapped, or being support, makes this false.
        /// </summary>
        private bool IsViewerUser()
        {
            return !PolicyHelper.Static.IsUserMappedInGlobalOrOrgPolicy(user.User, organization) && !user.User.IsSupport;
        }

        /// <summary>
        /// When favorites is the homepage only IsFavorites is set and no path is built; otherwise
        /// ResourceHomepage is dereferenced, so it must be present whenever IsFavoritesHomepage is
        /// false.
        /// </summary>
        private Homepage GetHomepage()
        {
            if (!profile.Options.IsFavoritesHomepage)
            {
                return new Homepage {ResourcePath = ResourcePath(profile.Options.ResourceHomepage.Id)};
            }

            return new Homepage {IsFavorites = true};
        }

        /// <summary>
        /// Both the personal folder and the resource homepage go through the factory and use its
        /// escaped form of the path.
        /// </summary>
        private string ResourcePath(System.Guid resourceId)
        {
            return resourcePathFactory.Create(resourceId).EscapedPath;
        }
    }
}
