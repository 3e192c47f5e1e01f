/*
 * Declares the blob type for PowerPoint presentations, accepting only .pptx files with the Open
 * XML presentation MIME type. The nested mapping class is registered as a single instance under
 * IHasMimeTypeMappings, so the same static list serves both the blob's SupportedTypeMappings and
 * container-based lookups.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(PowerPointBlobTypeInfo))]
    public class PowerPointBlob : Blob
    {
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => PowerPointMimeTypeMappings.Mappings;

        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class PowerPointMimeTypeMappings : IHasMimeTypeMappings
        {
            public static IEnumerable<MimeTypeMapping> Mappings => new[]
            {
                new MimeTypeMapping(".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation")
            };

            public IEnumerable<MimeTypeMapping> GetMappings()
            {
                return Mappings;
            }
        }
    }   
}
