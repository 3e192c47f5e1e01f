/*
 * Checks that MimeTypeDetector takes the type from the content over the file name, and accepts an
 * extension only where it agrees with that content.
 */
using GarmeFen.Core.Resources.Blobs;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class MimeTypeDetectorTests
    {
        [Fact]
        public void ContentDecidesTheTypeAndAnExtensionMustNotContradictIt()
        {
            var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0 };
            var detector = new MimeTypeDetector();

            // The .jpg name is overruled by the content.
            Assert.Equal("image/png", detector.GetMimeType("photo.jpg", png));
            Assert.True(detector.IsExtensionValidForMimeType("photo.png", png));
            Assert.False(detector.IsExtensionValidForMimeType("photo.jpg", png));
            // Two plain bytes under a .txt name are accepted as well.
            Assert.True(detector.IsExtensionValidForMimeType("notes.txt", new byte[] { 65, 66 }));
        }
    }
}
