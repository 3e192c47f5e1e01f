/*
 * Checks that UserAgentFactory tells the browser from a request's user agent string, along with
 * its major version and whether it is mobile. An empty agent gives Unknown.
 */
using GarmeFen.Portal.Helpers.Compatibility;
using Moq;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class UserAgentTests
    {
        private static IUserAgent Agent(string userAgent) => new UserAgentFactory(Mock.Of<IRequest>(r => r.UserAgent == userAgent)).Create();

        [Fact]
        public void BrowsersAreToldByTheirAgentsInOrder()
        {
            var firefox = Agent("Mozilla/5.0 (X11; Linux x86_64; rv:128.0) Gecko/20100101 Firefox/128.0");
            Assert.Equal(KnownBrowser.Firefox, firefox.Browser);
            // The version 128.0 in the agent is reported as the whole number 128.
            Assert.Equal(128, firefox.BrowserVersion);
            Assert.False(firefox.IsMobile);

            // Android's Chrome comes before the Chrome pattern, which would match it too.
            var android = Agent("Mozilla/5.0 (Linux; Android 14) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Mobile Safari/537.36");
            Assert.Equal(KnownBrowser.MobileAndroidChrome, android.Browser);
            Assert.True(android.IsMobile);

            Assert.Equal(KnownBrowser.Unknown, Agent("").Browser);
        }
    }
}
