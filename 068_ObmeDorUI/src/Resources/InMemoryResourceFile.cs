/*
 * Describes a stored file whose blob is held in memory, together with the id of the file resource
 * it replaces, if any.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources
{
    /// <inheritdoc />
    public class InMemoryResourceFile : IResourceStoredFileDescriptor
    {
        /// <summary>
        /// Creates an instance
        /// </summary>
        public InMemoryResourceFile(Blob content, Guid? previousFileResourceId)
        {
            Content = content;
            PreviousFileResourceId = previousFileResourceId;
        }

        /// <inheritdoc />
        public Blob Content { get; }

        /// <inheritdoc />
        public ResourceProperties ContentProperties
        {
            // This is read from Content on each access, so a null Content makes this getter throw.
            get { return Content.Properties; }
        }

        /// <inheritdoc />
        public Guid? PreviousFileResourceId { get; }
    }
}
