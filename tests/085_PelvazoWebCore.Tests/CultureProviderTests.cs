/*
 * Checks which cultures CultureProviderModule picks from the browser's language list before the
 * application is initialized, when no settings are available. The content culture must be one the
 * application has content for. The formatting culture follows the first browser language.
 */
using System.Collections;
using System.Web;
using Pelvazo.Web.Core.Localization;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class CultureProviderTests
    {
        /// <summary>
        /// Minimal HttpContextBase whose request reports the given languages, q-weighted entries
        /// included, with a Hashtable for Items.
        /// </summary>
        private class BrowserContext(params string[] languages) : HttpContextBase
        {
            private readonly HttpRequestBase _request = new BrowserRequest(languages);
            public override HttpRequestBase Request => _request;
            public override IDictionary Items { get; } = new Hashtable();

            private class BrowserRequest(string[] languages) : HttpRequestBase
            {
                public override string[] UserLanguages => languages;
            }
        }

        [Fact]
        public void Request_before_start_gets_the_nearest_application_culture_for_content()
        {
            // With "it" first and "pt-BR;q=0.8" second, content falls through to "pt", the neutral
            // culture of the second entry, while formatting stays "it".
            var provider = CultureProviderModule.CreateProviderBeforeAppInitialized(new BrowserContext("it", "pt-BR;q=0.8"));

            Assert.Equal("pt", provider.ContentCulture.Name);
            Assert.Equal("it", provider.FormattingCulture.Name);
        }

        [Fact]
        public void Unsupported_browser_languages_fall_back_to_the_first_available_culture_without_settings()
        {
            // No browser language matches, so content is expected to be "en", the first available
            // culture.
            var provider = CultureProviderModule.CreateProviderBeforeAppInitialized(new BrowserContext("it"));

            Assert.Equal("en", provider.ContentCulture.Name);
        }
    }
}
