/*
 * Builds relative or absolute URLs to the ResourceContent controller's Content and
 * HistoricalContent actions for a resource. Each URL carries the current page key, an optional
 * point in time, and the permalink id when the current user is a permalink user. The state-pocket
 * and view-state variants append their key to the plain content URL.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Helpers
{
    [InstancePerLifetimeScope(As = new[] { typeof(IResourceContentUrlHelper), typeof(Pelvazo.Web.Core.IResourceBlobUrlResolver) })]
    public class ResourceContentUrlHelper : IResourceContentUrlHelper, Pelvazo.Web.Core.IResourceBlobUrlResolver
    {
        private readonly IAbsoluteUrlResolver m_AbsoluteUrlResolver;
        private readonly IUrlResolver m_UrlResolver;
        private readonly IUserProvider m_UserProvider;

        internal const string ResourceIdKey = "ResourceId";
        internal const string PageKeyKey = "PageKey";
        internal const string StatePocketKeyKey = "StatePocketKey";
        internal const string ViewStateKey = "ViewStateKey";
        internal const string EmbeddedInKey = "EmbeddedIn";
        internal const string AsAtKey = "AsAt";

        public ResourceContentUrlHelper(IAbsoluteUrlResolver absoluteUrlResolver, IUrlResolver urlResolver, IUserProvider userProvider)
        {
            m_AbsoluteUrlResolver = absoluteUrlResolver;
            m_UrlResolver = urlResolver;
            m_UserProvider = userProvider;
        }

        public string GetContentUrl(Guid resourceId, DateTimeOffset? asAt = null)
        {
            // The N format writes the Guid as 32 hex digits without hyphens.
            var queryParameters = $"?{ResourceIdKey}={resourceId:N}&{PageKeyKey}={PageKey.Current}";

            // A historical URL adds AsAt in round-trip O format, URL-encoded so that characters
            // such as the offset's + survive in the query string.
            var url = asAt == null
                ? ContentProviderHandlerPath() + queryParameters
                : HistoricalContentProviderHandlerPath() + queryParameters + $"&{AsAtKey}=" + System.Web.HttpUtility.UrlEncode(asAt.Value.ToString("O"));

            // Only permalink users get linkId. It is appended before any key added by the wrappers
            // below.
            if (!(m_UserProvider.User.Id is PermalinkUserId id))
            {
                return url;
            }

            return url + "&linkId=" + id.LinkId;
        }

        // The explicit interface member always builds a current, non-historical URL.
        string Pelvazo.Web.Core.IResourceBlobUrlResolver.GetContentUrl(Guid resourceId) => GetContentUrl(resourceId);

        public string GetContentUrlWithStatePocketKey(string statePocketKey, Guid resourceId)
        {
            return GetContentUrl(resourceId) + $"&{StatePocketKeyKey}=" + statePocketKey;
        }

        public string GetContentUrlWithViewStateKey(string viewStateKey, Guid resourceId)
        {
            return GetContentUrl(resourceId) + $"&{ViewStateKey}=" + viewStateKey;
        }

        public string GetContentUrlWithStatePocketKey(string statePocketKey)
        {
            // Uses Guid.Empty as the resource and a fresh random hash, so each call returns a
            // different URL.
            return GetContentUrlWithStatePocketKey(statePocketKey, Guid.Empty) + "&hash=" + $"{Guid.NewGuid()}";
        }

        private string ContentProviderHandlerPath()
        {
            // When generating for an offline user the absolute resolver is used; otherwise the
            // ordinary one is used.
            return SecurityContextHelper.GenerateForOfflineUser
                ? m_AbsoluteUrlResolver.Action("Content", "ResourceContent")
                : m_UrlResolver.Action("Content", "ResourceContent");
        }

        private string HistoricalContentProviderHandlerPath()
        {
            return SecurityContextHelper.GenerateForOfflineUser
                ? m_AbsoluteUrlResolver.Action("HistoricalContent", "ResourceContent")
                : m_UrlResolver.Action("HistoricalContent", "ResourceContent");
        }
    }
}
