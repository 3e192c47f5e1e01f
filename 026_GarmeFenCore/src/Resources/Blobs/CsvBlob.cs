/*
 * CSV blob resource type, which accepts the .csv extension together with the text/csv MIME type.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(CsvBlobTypeInfo))]
    public class CsvBlob : Blob
    {
        /// <summary>
        /// Registered as a single container instance under IHasMimeTypeMappings. GetMappings and
        /// the blob's SupportedTypeMappings both read the same static list.
        /// </summary>
        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class CsvMimeTypeMappings : IHasMimeTypeMappings
        {
            // Builds a new array on every access.
            public static IEnumerable<MimeTypeMapping> Mappings => new[] { new MimeTypeMapping(".csv", "text/csv") };

            public IEnumerable<MimeTypeMapping> GetMappings() { return Mappings; }
        }
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => CsvMimeTypeMappings.Mappings;
    }
}
