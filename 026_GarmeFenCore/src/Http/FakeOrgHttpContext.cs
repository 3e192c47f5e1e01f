/*
 * Creates a temporary request scope for code outside a real request. It replaces the current
 * organization, the HttpContext (with a fake for the given user) and the culture set. Disposing it
 * puts all three back and clears the request cache.
 */
using System;
using System.Web;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using Pelvazo.Caching;
using Pelvazo.Security;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Http {
    public class FakeOrgHttpContext : IDisposable {
        public FakeOrgHttpContext()
            : this(new User(), Organization.Current) {
        }

        public FakeOrgHttpContext(User user, Organization organization)
            : this(user, organization, CurrentCultures.CultureSet) {
        }

        /// <summary>
        /// The previous HttpContext must be captured before StaticRequestContext.Set replaces it.
        /// The overloads without a culture set keep the set that was current at construction.
        /// </summary>
        public FakeOrgHttpContext(User user, Organization organization, CultureSet cultureSet) {
            _organizationOverride = StaticOrganization.OverrideCurrent(organization);
            PreviousContext = HttpContext.Current;
            StaticRequestContext.Set(FakeHttpContext.CreateFakeHttpContext(user));
            _cultureOverride = CurrentCultures.OverrideCultures(cultureSet);
        }

        private readonly IDisposable _organizationOverride;
        private readonly IDisposable _cultureOverride;

        private HttpContext PreviousContext { get; set; }
        private bool IsDisposed { get; set; }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Undoes the steps in roughly reverse order. The request cache is cleared while the fake
        /// context is still current. The IsDisposed guard makes repeated Dispose calls do nothing.
        /// </summary>
        private void Dispose(bool disposeManagedObj) {
            if (IsDisposed) {
                return;
            }
            RequestCacheHelper.ClearRequestCache();
            StaticRequestContext.Set(PreviousContext);
            _cultureOverride.Dispose();
            _organizationOverride.Dispose();
            IsDisposed = true;
        }
    }
}
