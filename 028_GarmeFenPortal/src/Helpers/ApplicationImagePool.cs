/*
 * Keeps generated images in memory under random GUID keys and returns URLs that carry the key, so
 * a later request can fetch the image again. Each Add first sweeps out expired entries and then
 * stores the image under a new GUID. Lookups by key return the stream, the content type or a
 * download file name. When a PersistedApplicationImagePoolContext is registered in the current
 * async flow, each added image is wrapped by that context, and the wrapper reports itself expired
 * only once the context is disposed. Every dictionary access locks on the dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Timers;
using System.Linq;
using System.Web;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Pool where images are stored to be displayed on screen or to be exported
    /// </summary>
    public sealed class ApplicationImagePool
    {
        #region private

        /// <summary>
        /// The single process-wide instance; since _pool is an instance field, every request in the
        /// app domain shares one pool.
        /// </summary>
        private static readonly ApplicationImagePool _instance = new ApplicationImagePool();

        /// <summary>
        /// Holds at most one context per async flow, so a context registered while serving one
        /// request does not affect images added by another.
        /// </summary>
        private static readonly AsyncLocal<PersistedApplicationImagePoolContext> _threadContext =
            new AsyncLocal<PersistedApplicationImagePoolContext>();

        private const string DefaultFileName = "Image";

        /// <summary>
        /// Keys are GUID strings. Values are either caller images or context wrappers, and they may
        /// be null.
        /// </summary>
        private readonly SortedDictionary<string, ApplicationImage> _pool = new SortedDictionary<string, ApplicationImage>();

        #endregion

        #region public

        /// <summary>
        /// The lifetime the two-argument Add overload passes to ApplicationImage; the unit is
        /// whatever ApplicationImage uses.
        /// </summary>
        public const int MinimumLifetime = 60;

        #endregion

        #region static members

        public static ApplicationImagePool Instance { get { return _instance; } }

        public static void RegisterContext(PersistedApplicationImagePoolContext context)
        {
            // Nesting is refused: a second registration in the same flow throws instead of
            // replacing the first, so the outer context must be disposed before another is
            // created.
            if (_threadContext.Value != null)
            {
                throw new InvalidOperationException("Cannot register more than one ApplicationPoolContext with the ApplicationImagePool at once");
            }
            _threadContext.Value = context;
        }

        public static void DeregisterContext()
        {
            // Clears the slot without checking which context is registered.
            _threadContext.Value = null;
        }

        private static string ImagePoolHandlerBase
        {
            // The application root with a trailing slash, such as '/' or '/portal/', so that
            // appending 'PooledImage/...' yields an app-relative URL.
            get { return VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath); }
        }

        #endregion

        #region public methods

        public string AddWithForceDownload(ApplicationImage image)
        {
            // The URL from Add already contains '?key=', so the extra flag is joined with '&'.
            return Add(image) + "&forceDownload=true";
        }
        
        public string Add(ApplicationImage image)
        {
            return Add(image, ImagePoolHandlerBase);
        }
        
        /// <summary>
        /// Add image to application pool
        /// </summary>
        /// <returns>string representing image url</returns>
        public string Add(ApplicationImage image, string baseUrl)
        {
            // Expired entries are only dropped here or by explicit CleanUp calls, so a pool that
            // stops receiving images keeps its last entries.
            CleanUp();

            var guid = Guid.NewGuid().ToString();
            using (PelvazoLock.Lock(_pool))
            {
                if (_threadContext.Value != null)
                {
                    // The pool stores the wrapper returned by the context, not the caller's image,
                    // so the entry's expiry follows the context.
                    image = _threadContext.Value.Add(image);
                }
                _pool[guid] = image;
            }

            // GUID strings contain only hex digits and hyphens, so UrlEncode leaves them
            // unchanged; with baseUrl '/' the result is '/PooledImage/PooledImage?key=' followed
            // by the GUID.
            return baseUrl + "PooledImage/PooledImage?key=" +
                   HttpUtility.UrlEncode(guid);
        }

        public string Add(MemoryStream stream, string contentType, int lifetime, string name)
        {
            return Add(new ApplicationImage(stream, contentType, lifetime) { Name = name });
        }

        public string Add(MemoryStream stream, string contentType)
        {
            return Add(stream, contentType, MinimumLifetime, null);
        }

        public string Add(MemoryStream stream, string contentType, int lifetime)
        {
            return Add(stream, contentType, lifetime, null);
        }

        public string GetContentType(string key)
        {
            using (PelvazoLock.Lock(_pool))
            {
                // Returns null for an unknown or already removed key.
                return _pool.ContainsKey(key) ? _pool[key].ContentType : null;
            }
        }

        public MemoryStream GetImage(string key)
        {
            using (PelvazoLock.Lock(_pool))
            {
                ApplicationImage image;
                if (_pool.TryGetValue(key, out image))
                {
                    return image.Image;
                }
                
                return null;
            }
        }

        public string GetFullFileName(string key)
        {
            // An unknown key yields just 'Image' with no extension. A known key yields the stored
            // name, or 'Image', plus an extension; for example, a nameless 'image/jpeg' entry
            // gives 'Image.jpg'.
            var fileName = DefaultFileName;
            using (PelvazoLock.Lock(_pool))
            {
                ApplicationImage image;
                if (_pool.TryGetValue(key, out image))
                {
                    if (image.Name != null)
                        fileName = image.Name;
                    fileName += "." + GetExtension(image.ContentType);
                }
            }
            return fileName;
        }

        private static string GetExtension(string contentType)
        {
            // Matching is case-insensitive through upper-casing. 'image/png' and any unlisted
            // type, such as 'image/svg+xml', fall through to 'png'. A null content type throws
            // here.
            switch (contentType.ToUpperInvariant())
            {
                case "IMAGE/BMP":
                    return "bmp";
                case "IMAGE/GIF":
                    return "gif";
                case "IMAGE/JPEG":
                case "IMAGE/JPG":
                    return "jpg";
                case "IMAGE/TIFF":
                    return "tiff";
                case "IMAGE/PNG":
                default:
                    return "png";
            }
        }

        /// <summary>
        /// Removes expired images from the pool
        /// </summary>
        public void CleanUp()
        {
            using (PelvazoLock.Lock(_pool))
            {
                // Iterates over a snapshot array, because removing entries from a SortedDictionary
                // while enumerating it would throw.
                foreach (var kv in _pool.ToArray())
                {
                    // Null entries are removed as well. Wrappers belonging to a live context
                    // report not expired, so they stay until that context is disposed.
                    if (kv.Value == null || kv.Value.IsExpired)
                    {
                        _pool.Remove(kv.Key);
                    }
                }
            }
        }

        #endregion
    }
}
