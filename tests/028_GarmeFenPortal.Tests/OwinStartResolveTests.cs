/*
 * Round-trips an image through the application image pool: the URL that Add returns resolves back
 * to the stored bytes, and a key the pool never held resolves to null.
 */
using System.IO;
using GarmeFen.Portal.Content;
using GarmeFen.Portal.Helpers;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class OwinStartResolveTests
    {
        [Fact]
        public void APooledImagesUrlGivesThePooledImage()
        {
            var url = ApplicationImagePool.Instance.Add(new ApplicationImage(new MemoryStream(new byte[] { 1, 2, 3 }), "image/png", 60), "/portal/");

            var resource = PooledImageUrlHelper.ResourceFromUrl(url);

            Assert.Equal(new byte[] { 1, 2, 3 }, resource.BinaryData);
            Assert.Null(PooledImageUrlHelper.ResourceFromUrl("/PooledImage/PooledImage?key=gone"));
        }
    }
}
