/*
 * XML blob resource type, which accepts .xml files only with the text/xml MIME type, so .xml with
 * application/xml does not match.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(XmlBlobTypeInfo))]
    public class XmlBlob : Blob
    {
        /// <summary>
        /// Registered once under IHasMimeTypeMappings. GetMappings and SupportedTypeMappings share
        /// the same static list.
        /// </summary>
        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class XmlMimeTypeMappings : IHasMimeTypeMappings
        {
            public static IEnumerable<MimeTypeMapping> Mappings => new[] { new MimeTypeMapping(".xml", "text/xml") };

            public IEnumerable<MimeTypeMapping> GetMappings() { return Mappings; }
        }
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => XmlMimeTypeMappings.Mappings;
    }
}
