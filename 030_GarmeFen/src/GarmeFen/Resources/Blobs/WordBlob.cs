/*
 * Declares the blob type for Word documents, accepting only .docx with the Open XML wordprocessing
 * MIME type, along with a type info that supplies its localized name. The nested mapping class is
 * registered as a single instance under IHasMimeTypeMappings and returns the same static list that
 * the blob reports.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(WordBlobTypeInfo))]
    public class WordBlob : Blob
    {
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => WordMimeTypeMappings.Mappings;

        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class WordMimeTypeMappings : IHasMimeTypeMappings
        {
            public static IEnumerable<MimeTypeMapping> Mappings => new[]
            {
                new MimeTypeMapping(".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document")
            };

            public IEnumerable<MimeTypeMapping> GetMappings()
            {
                return Mappings;
            }
        }
    }

    public class WordBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => ResourceText.TypeName_WordBlob;
    }
}
