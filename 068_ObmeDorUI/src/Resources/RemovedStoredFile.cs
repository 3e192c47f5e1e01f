/*
 * Marks a stored file as removed. It carries only the id of the file resource it replaces, and
 * reports no content and no content properties.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources
{
    /// <inheritdoc />
    public class RemovedStoredFile : IResourceStoredFileDescriptor
    {
        /// <summary>
        /// Creates an instance
        /// </summary>
        public RemovedStoredFile(Guid previousFileResourceId)
        {
            PreviousFileResourceId = previousFileResourceId;
        }

        /// <inheritdoc />
        public Blob Content
        {
            // This is always null, so callers cannot read blob data from a removed file.
            get { return null; }
        }

        /// <inheritdoc />
        public ResourceProperties ContentProperties
        {
            get { return null; }
        }

        /// <inheritdoc />
        public Guid PreviousFileResourceId { get; }
    }
}
