using System.IO;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Provides a Stream of a contained Resource File
    /// </summary>
    internal class ResourceFileStreamProvider : IStoredFileStreamProvider
    {
        /// <summary>
        /// The IResource which has the StoredFile
        /// </summary>
        private readonly IHasStoredFile fileDescriptorProvider;

        public ResourceFileStreamProvider(IHasStoredFile fileDescriptorProvider)
        {
            this.fileDescriptorProvider = fileDescriptorProvider;
        }

        /// <summary>
        /// True exactly when the descriptor carries content properties; the name can be read only
        /// in that case.
        /// </summary>
        public bool HasFile => FileDescriptor.ContentProperties != null;

        public string? FileName => FileDescriptor.ContentProperties?.Name.DefaultCultureValue;
        public string? ContentHash => Content?.Hash;

        /// <summary>
        /// Only a sub-resource descriptor can report ambiguity; in-memory and removed descriptors
        /// always give false.
        /// </summary>
        public bool AmbiguousFile => fileDescriptorProvider.StoredFileDescriptor.Match(
            inMemory => false,
            subResource => subResource.AmbiguousSubResource,
            removed => false
        );

        /// <summary>
        /// Opens a read-only Stream of the Content
        /// </summary>
        public Stream OpenStream()
        {
            // Wraps the blob's bytes in a new MemoryStream each call, so every caller gets an
            // independent stream positioned at zero.
            return new MemoryStream(Content?.BinaryData);
        }

        private Blob? Content => FileDescriptor.Content;
        private IResourceStoredFileDescriptor FileDescriptor => fileDescriptorProvider.StoredFileDescriptor;
    }
}
