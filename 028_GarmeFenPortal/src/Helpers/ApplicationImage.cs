/*
 * Holds an in-memory image with its content type and an expiry time fixed at construction, so
 * callers can ask IsExpired to decide whether it is stale.
 */
using System;
using System.IO;

namespace GarmeFen.Portal.Helpers {
    public class ApplicationImage {
        public ApplicationImage() {}
        public ApplicationImage(MemoryStream image, string contentType)
            : this(image, contentType, 60) { }
        public ApplicationImage(MemoryStream image, string contentType, int lifetime) {
            if(contentType == null)
                throw new ArgumentNullException("contentType");
            Image = image;
            ContentType = contentType;
            // Lifetime is clamped to at least 60 seconds: 10 gives now plus 60s, 120 gives now
            // plus 120s. The parameterless constructor leaves Expiry at DateTime.MinValue, so
            // IsExpired is true at once.
            Expiry = DateTime.Now.AddSeconds(Math.Max(lifetime, 60));
        }
        public virtual string ContentType { get; private set; }
        public virtual MemoryStream Image { get; private set; }
        DateTime Expiry { get; }
        public virtual string Name { get; set; }
        public virtual bool IsExpired { get { return DateTime.Now.CompareTo(Expiry) > 0; } }
    }
}
