/*
 * Ties pooled images to the lifetime of a scope. Constructing a context registers it with the
 * image pool for the current async flow. While it is registered, every image added to the pool is
 * wrapped in a private type that reports itself expired only after the context is disposed.
 * Disposal marks each wrapper expired, drops the list and unregisters the context, so the pool's
 * next cleanup removes those images. Creating a second context in the same flow throws from the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GarmeFen.Portal.Helpers
{
    public class PersistedApplicationImagePoolContext : IDisposable
    {
        public PersistedApplicationImagePoolContext()
        {
            ApplicationImagePool.RegisterContext(this);
        }

        public void Dispose()
        {
            _threadPersistedImages.ForEach(i => i.Expire());
            _threadPersistedImages.Clear();
            ApplicationImagePool.DeregisterContext();
        }

        public ApplicationImage Add(ApplicationImage image)
        {
            var persistedImage = new PersistedApplicationImage(image);
            _threadPersistedImages.Add(persistedImage);
            return persistedImage;
        }

        #region private
        private readonly List<PersistedApplicationImage> _threadPersistedImages = new List<PersistedApplicationImage>();

        private class PersistedApplicationImage : ApplicationImage
        {
            private ApplicationImage _applicationImage;
            private bool _expired;

            public PersistedApplicationImage(ApplicationImage applicationImage)
            {
                _applicationImage = applicationImage;
            }

            public void Expire()
            {
                _expired = true;
            }

            public override bool IsExpired
            {
                get { return _expired; }
            }

            public override string ContentType
            {
                get { return _applicationImage.ContentType; }
            }

            public override MemoryStream Image
            {
                get { return _applicationImage.Image; }
            }

            public override string Name
            {
                get { return _applicationImage.Name; }
                set { _applicationImage.Name = value; }
            }
        }
        #endregion
    }
}
