/*
 * Parses a stored OAuth token resource's XML, whose JsonString element holds gzip-compressed JSON,
 * while the thread culture is the day-first en-GB. It checks that both stored times keep month 1
 * and day 13.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ObmeDor.UI.Resources.Serialization.Upgraders.System;
using Pelvazo.Text;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class OAuthTokenResourceXmlParserTests
    {
        [Fact]
        public void Stored_token_times_are_read_as_stored_on_a_day_first_culture()
        {
            var json = "{\"Tokens\":{\"$values\":[{\"Key\":\"default\",\"Value\":{\"AuthenticationId\":\"" + Guid.NewGuid() + "\"," +
                       "\"AuthorizedTime\":\"2020-01-13T10:00:00Z\",\"Tokens\":{\"AccessToken\":\"a\",\"RefreshToken\":\"r\"," +
                       "\"AccessTokenExpiresInSeconds\":3600,\"ReceivedTime\":\"2020-01-13T10:00:00Z\"}}}]}}";
            // The JSON is compressed into the JsonString element, the same way a stored resource
            // holds it.
            var resourceXml = new XElement("Resource", new XElement("JsonString", json.GZipCompressString()));
            var culture = Thread.CurrentThread.CurrentCulture;
            // en-GB reads dates day first, and day 13 cannot be a month, so a day-month swap
            // cannot pass unnoticed. The finally block restores the previous culture for other
            // tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                var tokens = new OAuthTokenResourceXmlParser().OAuthTokensFromResourceXml(resourceXml).Single().Value;

                Assert.Equal((1, 13), (tokens.AuthorizedTime.Month, tokens.AuthorizedTime.Day));
                Assert.Equal((1, 13), (tokens.ReceivedTime.Month, tokens.ReceivedTime.Day));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
