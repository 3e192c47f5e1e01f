/*
 * Data that cannot be drawn as XAML still yields PNG bytes: the first four must be 0x89 followed
 * by "PNG".
 */
using System.Linq;
using GarmeFen.Resources.Blobs;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    public class XamlPngBlobTests
    {
        public XamlPngBlobTests() => ResourceTypeInfoManagerTests.Install();

        [Fact]
        public void A_xaml_image_that_cannot_be_drawn_gives_the_placeholder_png()
        {
            var blob = new XamlPngBlob { Data = "<NotAnElement/>" };
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, blob.GetImageData().Take(4));
        }
    }
}
