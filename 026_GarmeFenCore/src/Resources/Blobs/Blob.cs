using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources.Blobs
{
    /// <summary>
    /// A resource holding a file's bytes. The bytes are serialized as base64 in Data, with their
    /// SHA-512 hash in Hash (see BlobHashInitializationUpgrader); the subclasses name the file
    /// types (extension and content type) they accept.
    /// </summary>
    [Serializable]
    [ResourceTypeInfo(typeof(BlobTypeInfo))]
    public class Blob : Resource, IBlob
    {
        private byte[] _binaryData;

        [XmlIgnore]
        public byte[] BinaryData
        {
            get { return _binaryData; }
            set
            {
                _binaryData = value;
                Hash = value?.SHA512Hash();
            }
        }

        public virtual string Data
        {
            get { return BinaryData == null ? null : Convert.ToBase64String(BinaryData); }
            set { BinaryData = value == null ? null : Convert.FromBase64String(value); }
        }

        public string Hash { get; set; }

        public string OriginalFileName { get; set; }

        public virtual string MimeType { get; set; }

        /// <summary>
        /// The name the file is offered under on download.
        /// </summary>
        [XmlIgnore]
        public string FileName => OriginalFileName;

        /// <summary>
        /// The content as text (base64 of the bytes), for comparing two blobs' content.
        /// </summary>
        [XmlIgnore]
        public string Text => Data;

        /// <summary>
        /// The bytes served for this blob; kinds that render their content override it.
        /// </summary>
        public virtual byte[] TransformToArray() => BinaryData;

        /// <summary>
        /// The plain blob accepts no file type of its own.
        /// </summary>
        [XmlIgnore]
        public virtual IEnumerable<MimeTypeMapping> SupportedTypeMappings => Enumerable.Empty<MimeTypeMapping>();
    }
}
