/*
 * Excel blob resource type. It accepts only the .xlsx extension with the Office Open XML
 * spreadsheet MIME type, so a .xls file matches no mapping here.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(ExcelBlobTypeInfo))]
    public class ExcelBlob : Blob
    {
        /// <summary>
        /// Registered once under IHasMimeTypeMappings, so the container sees the same mapping list
        /// that SupportedTypeMappings exposes.
        /// </summary>
        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class ExcelMimeTypeMappings : IHasMimeTypeMappings
        {
            public static IEnumerable<MimeTypeMapping> Mappings =>
                new[]
                {
                    new MimeTypeMapping(".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")
                };

            public IEnumerable<MimeTypeMapping> GetMappings() { return Mappings; }
        }
        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => ExcelMimeTypeMappings.Mappings;
    }
}
