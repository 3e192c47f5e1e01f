/*
 * Declares the blob type for PDF documents, which adds nothing to the base blob except its single
 * extension mapping, .pdf to application/pdf. The nested mapping class is registered as a single
 * instance under IHasMimeTypeMappings and returns the same list that the blob exposes.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(PdfBlobTypeInfo))]
    public class PdfBlob : Blob
    {
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => PdfMimeTypeMappings.Mappings;

        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class PdfMimeTypeMappings : IHasMimeTypeMappings
        {
            public static IEnumerable<MimeTypeMapping> Mappings => new[]
            {
                new MimeTypeMapping(".pdf", "application/pdf")
            };

            public IEnumerable<MimeTypeMapping> GetMappings()
            {
                return Mappings;
            }
        }
    }
}
