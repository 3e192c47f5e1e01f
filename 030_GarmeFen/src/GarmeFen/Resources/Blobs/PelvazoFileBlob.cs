using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Resources.Blobs
{
    /// <summary>
    /// Stores native .pelvazo project files; their content is treated as generic binary.
    /// </summary>
    [Serializable]
    [ResourceTypeInfo(typeof(PelvazoFileBlobTypeInfo))]
    public class PelvazoFileBlob : Blob
    {
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => PelvazoFileMimeTypeMappings.Mappings;

        /// <summary>
        /// Maps .pelvazo to application/octet-stream so the file is served as raw bytes.
        /// </summary>
        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class PelvazoFileMimeTypeMappings : IHasMimeTypeMappings
        {
            public static IEnumerable<MimeTypeMapping> Mappings => new[]
            {
                new MimeTypeMapping(".pelvazo", "application/octet-stream")
            };

            public IEnumerable<MimeTypeMapping> GetMappings()
            {
                return Mappings;
            }
        }
    }
}
