/*
 * JSON blob resource type. Both .json and .geojson files map to it, and both use the
 * application/json MIME type.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(JsonBlobTypeInfo))]
    public class JsonBlob : Blob
    {
        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class JsonMimeTypeMappings : IHasMimeTypeMappings
        {
            // The two entries share one MIME type, so only the extension tells them apart. For
            // example, .geojson with application/json matches the second entry.
            public static IEnumerable<MimeTypeMapping> Mappings =>
                new[]
                {
                    new MimeTypeMapping(".json", "application/json"),
                    new MimeTypeMapping(".geojson", "application/json")
                };

            public IEnumerable<MimeTypeMapping> GetMappings() { return Mappings; }
        }
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => JsonMimeTypeMappings.Mappings;
    }
}
