using GarmeFen.Portal.Controllers;
using Pelvazo.Web.Core.StyleSheets;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // Style sheets' embedded images (UriImageUrlBuilder) point at the portal's image generator, which reads the
    // resource name back from the URL.
    public class ImageUrlTests
    {
        [Fact]
        public void AnEmbeddedImagesUrlNamesItForTheImageGenerator()
        {
            var url = new UriImageUrlBuilder(new ImageGeneratorUrlResolver()).BuildUrl(new EmbeddedImage(typeof(ImageUrlTests).Assembly, "GarmeFen.Portal.Images.logo.png"));

            Assert.EndsWith("ImageGenerator/Generate?ResourceFileName=GarmeFen.Portal.Images.logo.png", url);
        }
    }
}
