/*
 * Defines the blob resource kind for compressed uploads. The static mapping list is shared by the
 * blob's own SupportedTypeMappings and by the nested provider, which is marked for single-instance
 * registration as IHasMimeTypeMappings.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(CompressedBlobTypeInfo))]
    public class CompressedBlob : Blob
    {
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => CompressedMimeTypeMappings.Mappings;

        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class CompressedMimeTypeMappings : IHasMimeTypeMappings
        {
            // Builds a new one-element array on each read, mapping .zip to its MIME type.
            public static IEnumerable<MimeTypeMapping> Mappings => new[]
            {
                new MimeTypeMapping(".zip", "application/x-zip-compressed")
            };

            public IEnumerable<MimeTypeMapping> GetMappings() => Mappings;
        }
    }
}
