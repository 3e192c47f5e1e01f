/*
 * Plain-text blob resource type, which accepts .txt files with the text/plain MIME type.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(TextBlobTypeInfo))]
    public class TextBlob : Blob
    {
        /// <summary>
        /// Registered once under IHasMimeTypeMappings. GetMappings returns the same entries that
        /// SupportedTypeMappings exposes on the blob.
        /// </summary>
        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class TextMimeTypeMappings : IHasMimeTypeMappings
        {
            public static IEnumerable<MimeTypeMapping> Mappings => new[] { new MimeTypeMapping(".txt", "text/plain") };

            public IEnumerable<MimeTypeMapping> GetMappings() { return Mappings; }
        }
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => TextMimeTypeMappings.Mappings;
    }
}
