/*
 * A per-request cache that returns the object stored under a key in the current HTTP context's
 * items, creating and storing it on first use.
 */
using System;
using System.Web;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
    public static class RequestStorage
    {
        #region private

        private static readonly object _mutex = new object();

        #endregion

        public static T GetOrCreate<T>(string key, Func<T> create) where T : class
        {
            T result = HttpContext.Current.Items[key] as T;
            if (result == null)
            {
                // Double-checked under one process-wide lock, so create runs once per key per
                // request even when threads share the request. If create returns null, nothing
                // usable is cached and a later call runs create again.
                using (PelvazoLock.Lock(_mutex))
                {
                    result = HttpContext.Current.Items[key] as T;
                    if (result == null)
                    {
                        result = create();
                        HttpContext.Current.Items[key] = result;
                    }
                }
            }
            return result;
        }
    }
}
