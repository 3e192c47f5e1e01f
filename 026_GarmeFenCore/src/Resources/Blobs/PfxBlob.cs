/*
 * PKCS #12 certificate blob resource type. It accepts .pfx and .p12 files, both with the
 * application/x-pkcs12 MIME type.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(PfxBlobTypeInfo))]
    public class PfxBlob : Blob
    {
        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class PfxMimeTypeMappings : IHasMimeTypeMappings
        {
            // Both extensions carry the same MIME type, so a lookup with either extension and
            // application/x-pkcs12 resolves to PfxBlob.
            public static IEnumerable<MimeTypeMapping> Mappings =>
                new[]
                {
                    new MimeTypeMapping(".pfx", "application/x-pkcs12"),
                    new MimeTypeMapping(".p12", "application/x-pkcs12")
                };

            public IEnumerable<MimeTypeMapping> GetMappings() { return Mappings; }
        }

        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => PfxMimeTypeMappings.Mappings;
    }
}
