/*
 * Keeps at most one organization per request under a fixed item key. GetCachedOrganization only
 * reads that key. GetOrAddOrganization runs the supplied resolver only when the key has no value
 * yet.
 */
namespace GarmeFen.Portal.Modules
{
    using System;
    using GarmeFen.Core.Security;
    using Pelvazo.Web.Core;
    using Pelvazo.Web.Core.Mvc;

    /// <summary>
    /// Used to cache <see cref="Organization"/> instances in the web <see cref="IRequestContext.Items"/> (see also <see cref="RequestContextExtensions.GetItem"/>)
    /// </summary>
    internal static class RequestOrganizationCache
    {
        /// <summary>
        /// Both methods use this key, so the value stored by GetOrAddOrganization is the one
        /// GetCachedOrganization returns later in the same request.
        /// </summary>
        private const string OrganizationKey = "Organization";

        public static Organization GetCachedOrganization(this IRequestContext requestContext) => requestContext.GetItem<Organization>(OrganizationKey);

        public static Organization GetOrAddOrganization(this IRequestContext requestContext, Func<IRequestContext, Organization> resolveOrganization)
        {
            // With no available request there are no items to store into, so null is returned and
            // the resolver is never called.
            if (!requestContext.IsAvailable)
            {
                return null;
            }

            return requestContext.GetOrAddItem(OrganizationKey, () => resolveOrganization(requestContext));
        }
    }
}
