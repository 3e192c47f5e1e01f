using System;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// This interface is supposed to provide a nice abstraction layer for retrieving blobs. There are
    /// many file blobs stored in our system and often it's useful to have a method that can just return
    /// the binary data of a blob regardless of the data type. That should allow this interface to be
    /// implemented in numerous resource types. </summary>
    public interface IBlob
    {
        /// <summary>
        /// Settable so a copy can be re-identified.
        /// </summary>
        Guid Id { get; set; }

        byte[] BinaryData { get; }

        string MimeType { get; }
    }
}
