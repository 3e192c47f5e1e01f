/*
 * Replaces HttpContext.Current only when the new context differs. ContextChanged is raised on
 * every call, with a null sender, even when nothing changed.
 */
using System;
using System.Web;

namespace GarmeFen.Core.Http {
    public static class StaticRequestContext {
        public static event EventHandler<HttpContext> ContextChanged;

        public static void Set(HttpContext context) {
            if (!Equals(HttpContext.Current, context)) {
                HttpContext.Current = context;
            }
            ContextChanged?.Invoke(null, context);
        }
    }
}
