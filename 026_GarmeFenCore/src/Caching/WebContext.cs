/*
 * Captures the caller's ambient state (HTTP context, culture set, system-user flag and
 * organization) so it can be applied again later. WebContext.Current takes a snapshot of that
 * state. OverrideContext installs the snapshot and returns an OverrideWebContext, and disposing it
 * puts back whatever was there before. Each override lasts until it is disposed.
 */
using System;
using System.Web;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Http;
using GarmeFen.Core.Security;
using Pelvazo.Threading;

namespace GarmeFen.Core.Caching
{
    public class WebContext : IEvaluationContext
    {
        private readonly HttpContext _context;
        private readonly CultureSet _cultures;
        private readonly bool _currentUserIsSystem;
        private readonly Organization _organization;

        private WebContext()
        {
            _context = HttpContext.Current;
            _cultures = CurrentCultures.CultureSet;
            _currentUserIsSystem = User.CurrentUserIsSystem;
            _organization = Organization.Current;
        }

        /// <summary>
        /// Each read builds a new snapshot of the state at that moment rather than returning a
        /// shared instance.
        /// </summary>
        public static WebContext Current
        {
            get { return new WebContext(); }
        }

        public IDisposable OverrideContext()
        {
            return new OverrideWebContext(_context, _cultures, _currentUserIsSystem, _organization);
        }
    }

    public class OverrideWebContext : IDisposable
    {
        private readonly HttpContext _previousContext;
        private readonly IDisposable _cultureOverride;
        private readonly bool _previousCurrentUserIsSystem;
        private readonly IDisposable _organizationOverride;

        /// <summary>
        /// The previous user flag and HTTP context are read before they are replaced, so Dispose
        /// can restore them. The culture and organization overrides return their own disposables,
        /// which do the same job.
        /// </summary>
        public OverrideWebContext(HttpContext newContext, CultureSet cultures, bool currentUserIsSystemUser, Organization organization)
        {
            _previousCurrentUserIsSystem = User.CurrentUserIsSystem;
            User.CurrentUserIsSystem = currentUserIsSystemUser;
            _previousContext = HttpContext.Current;
            StaticRequestContext.Set(newContext);
            _cultureOverride = CurrentCultures.OverrideCultures(cultures);
            _organizationOverride = StaticOrganization.OverrideCurrent(organization);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                StaticRequestContext.Set(_previousContext);
                User.CurrentUserIsSystem = _previousCurrentUserIsSystem;
                _cultureOverride.Dispose();
                _organizationOverride.Dispose();
            }
        }
    }
}
