using System;
using System.Web;
using GarmeFen.Core.Http;
using GarmeFen.Core.Security;
using Pelvazo.Caching;

namespace GarmeFen.Core.Http
{
    /// <summary>
    /// Sets the fake http context for the thread this object is created on until it is disposed.
    /// This is for background processing and integration, where there is no http context.
    /// </summary>
    public class FakeNonOrgHttpContext : IDisposable
    {
        private HttpContext PreviousContext { get; set; }
        private bool IsDisposed { get; set; }

        public FakeNonOrgHttpContext(User user) {
            // Captured before the fake context is installed, so disposal can put back whatever
            // request state the thread had, including none.
            PreviousContext = HttpContext.Current;
            StaticRequestContext.Set(FakeHttpContext.CreateFakeHttpContext(user));
        }

        public void Dispose() {
            Dispose(disposeManagedObj: true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposeManagedObj) {
            // Repeated Dispose calls do nothing after the first restore.
            if (!IsDisposed) {
                // Cleared before restoring so request-scoped cache entries made under the fake
                // user do not leak into the previous context.
                RequestCacheHelper.ClearRequestCache();
                StaticRequestContext.Set(PreviousContext);
                IsDisposed = true;
            }
        }
    }
}
