/*
 * Treats an SVG document as an image blob whose bytes are UTF-8 XML text, and reads its size from
 * the root element's width and height attributes instead of decoding pixels. Sizes are parsed
 * lazily and cached in the inherited Width and Height, with 32 as the fallback for any value that
 * is missing or not a plain integer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Text;

namespace GarmeFen.Resources.Blobs
{
    [ResourceTypeInfo(typeof(SvgBlobTypeInfo))]
    public class SvgBlob : ImageBlob
    {
        /// <summary>
        /// The fallback applies to each dimension separately, so an SVG with width="100" and no
        /// height reports 100x32.
        /// </summary>
        private const int DefaultSize = 32;

        public override string Data
        {
            get { return Encoding.UTF8.GetString(BinaryData); }
            set { BinaryData = Encoding.UTF8.GetBytes(value); }
        }

        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => SvgMimeTypeMappings.Mappings;

        /// <summary>
        /// Overrides the base decode because System.Drawing cannot read SVG; XDocument.Parse throws
        /// on malformed XML.
        /// </summary>
        public override Size GetSize()
        {
            if (Width == 0 || Height == 0)
            {
                var xDocument = XDocument.Parse(Data);
                Width = ParseSize(xDocument.Root, "width");
                Height = ParseSize(xDocument.Root, "height");
            }

            return new Size(Width, Height);
        }

        private static int ParseSize(XElement svgElement, string attributeName)
        {
            if (svgElement == null)
                return DefaultSize;

            var sizeAttribute = svgElement.Attribute(attributeName);

            // Values with units or decimals fail int.TryParse, so width="100px" or "50.5" yields
            // 32.
            if (sizeAttribute == null || !sizeAttribute.Value.IsNotEmpty() || !int.TryParse(sizeAttribute.Value, out var size))
                return DefaultSize;

            return size;
        }

        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class SvgMimeTypeMappings : IHasMimeTypeMappings
        {
            public static IEnumerable<MimeTypeMapping> Mappings =>
                new[] {new MimeTypeMapping(".svg", "image/svg+xml")};

            public IEnumerable<MimeTypeMapping> GetMappings()
            {
                return Mappings;
            }
        }
    }

    public class SvgBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => ResourceText.TypeName_SvgBlob;
    }
}
