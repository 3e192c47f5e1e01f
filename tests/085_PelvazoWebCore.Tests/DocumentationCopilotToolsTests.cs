/*
 * Checks that the SearchDocumentation tool of DocumentationCopilotTools posts the question and the
 * configured key to the API service and maps the sections it returns. The settings supply the key
 * and point the service base URL at CannedHost. That lets the test capture the request body, and
 * the canned Data array becomes the result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core.Copilot;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class DocumentationCopilotToolsTests
    {
        /// <summary>
        /// Answers only the key and base-URL settings, and null for any other key; Url is set after
        /// construction to the listener's endpoint.
        /// </summary>
        private sealed class Settings : ISystemSettingsStore
        {
            public string GetSetting(ISetting setting) => setting.Key switch { "OpenAiApiKey" => "sk-1", "ApiServiceBaseUrl" => Url, _ => null };
            public void RemoveSetting(string key) { }
            public void ChangeSettings(Action<ISettingWriter> doChanges) { }
            public string Url;
        }

        [Fact]
        public async Task A_documentation_search_asks_the_api_service_and_gives_back_the_sections_it_found()
        {
            using var host = new CopilotChatTests.CannedHost(
                """{"Data":[{"DocumentPath":"export.md","SectionTitle":"Export","Fragment":"Choose Export.","LiveUrl":"https://docs/export"}]}""");
            var settings = new Settings { Url = host.Endpoint };
            var tools = new DocumentationCopilotTools(new OpenAiApiKeySetting(settings),
                new ApiServiceClient(new ApiServiceBaseUrl(settings), new ApiServiceSecret(settings)));

            var search = tools.Tools.Single(t => t.ToolName == "SearchDocumentation");
            // Function is a delegate invoked dynamically with the query and a cancellation token;
            // the cast expects it to return a Task of SearchResult.
            var result = await (Task<DocumentationCopilotTools.SearchResult>)search.Function.DynamicInvoke("How do I export?", CancellationToken.None);

            var section = Assert.Single(result.Sections);
            // The reply's Fragment is exposed as Content, while the other three fields keep their
            // names.
            Assert.Equal(("export.md", "Export", "Choose Export.", "https://docs/export"), (section.DocumentPath, section.SectionTitle, section.Content, section.LiveUrl));
            var (body, _) = await host.Request;
            // The posted body must carry both the query and the key read from settings.
            Assert.Contains("\"query\":\"How do I export?\"", body);
            Assert.Contains("\"apiKey\":\"sk-1\"", body);
        }
    }
}
