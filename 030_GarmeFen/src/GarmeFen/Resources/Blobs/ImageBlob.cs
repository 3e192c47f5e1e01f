/*
 * Holds raster image bytes as a blob and tracks their pixel width and height, together with print
 * settings, for a resource type that needs create design permission. Dimensions come from decoding
 * the bytes with System.Drawing, either when an ImageBlob is built from another blob or lazily the
 * first time GetSize finds a zero dimension. The nested mapping class is registered as a single
 * instance under IHasMimeTypeMappings and hands out the same static extension list that the blob
 * reports as its supported types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Attributes;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Resources.Blobs
{
    [Serializable]
    [ResourceGranularity(ResourceGranularity.Resource)]
    [ResourceTypeInfo(typeof (ImageBlobTypeInfo))]
    [DisplayTargets(DisplayTarget.All)]
    public class ImageBlob : Blob, IHasPrintSettings, IPrintable
    {
        /// <summary>
        /// Zero in Width or Height means the size is not known yet; GetSize uses that to decide
        /// whether to decode.
        /// </summary>
        public int Width { get; set; }

        public int Height { get; set; }

        public ImageBlob()
        {
            PrintSettings = new PrintOptions();
        }

        /// <summary>
        /// Copies bytes and file name from a generic blob after decoding them once to read
        /// dimensions; Image.FromStream throws if the bytes are not a decodable image, so a
        /// non-image blob cannot be converted this way.
        /// </summary>
        public ImageBlob(Blob blob)
        {
            using (var memoryStream = new MemoryStream(blob.BinaryData))
            {
                var image = Image.FromStream(memoryStream);

                Width = image.Width;
                Height = image.Height;

                BinaryData = blob.BinaryData;
                OriginalFileName = blob.OriginalFileName;
            }
        }

        public virtual byte[] GetImageData()
        {
            return BinaryData;
        }

        public virtual Size GetSize()
        {
            // Decodes only when a dimension is missing, then caches it: a stored 640x480 image
            // with Width 0 is decoded on the first call, and later calls return 640x480 directly.
            if (Width == 0 || Height == 0)
                using (var memoryStream = new MemoryStream(BinaryData))
                {
                    var image = Image.FromStream(memoryStream);
                    Width = image.Width;
                    Height = image.Height;
                }

            return new Size(Width, Height);
        }

        public override IEnumerable<MimeTypeMapping> SupportedTypeMappings => ImageMimeTypeMappings.Mappings;

        public PrintOptions PrintSettings { get; set; }
        
        [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
        public class ImageMimeTypeMappings : IHasMimeTypeMappings
        {
            // A new array is built on each read; .jpg and .jpeg both map to image/jpeg.
            public static IEnumerable<MimeTypeMapping> Mappings => new[]
                                                            {
                                                                new MimeTypeMapping(".gif", "image/gif"),
                                                                new MimeTypeMapping(".jpg", "image/jpeg"),
                                                                new MimeTypeMapping(".jpeg", "image/jpeg"),
                                                                new MimeTypeMapping(".png", "image/png"),
                                                                new MimeTypeMapping(".bmp", "image/bmp"),
                                                                new MimeTypeMapping(".ico", "image/x-icon")
                                                            };

            public IEnumerable<MimeTypeMapping> GetMappings()
            {
                return Mappings;
            }
        }
    }

    public class ImageBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => ResourceText.TypeName_ImageBlob;

        public override PermissionRequirements PermissionRequirements =>
            new ResourceTypePermissionRequirements(ResourceDesignPermissionAction.Create);
    }
}
