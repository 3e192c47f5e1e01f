/*
 * Checks that OpenSansFontSource serves the regular Latin font with the woff2 MIME type and that
 * its stream starts with the woff2 signature.
 */
using System.Text;
using Pelvazo.Web.Core.Fonts;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class FontTests
    {
        [Fact]
        public void The_regular_latin_open_sans_is_served_as_woff2()
        {
            var font = new OpenSansFontSource().GetFont("OpenSansRegular-Latin.woff2");
            var bytes = new byte[4];
            using (var stream = font.DataStream)
                stream.Read(bytes, 0, 4);
            Assert.Equal("font/woff2", font.MimeType);
            // WOFF2 files begin with the ASCII bytes "wOF2", so the first four bytes prove the
            // format.
            Assert.Equal("wOF2", Encoding.ASCII.GetString(bytes));
        }
    }
}
