/*
 * Translates a batch of strings through the Microsoft Translator TranslateArray endpoint. It posts
 * the texts as a JSON array in the query string, with an access token from the token provider. The
 * reply is parsed into TranslateArrayResult items, and their TranslatedText values are returned in
 * the order the service lists them.
 */
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using GarmeFen.Portal.Controllers;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    public class TranslationWebService : ITranslationWebService
    {
        private readonly ITranslationServiceTokenProvider m_TranslationServiceTokenProvider;
        private readonly IHttpClientFactory m_HttpClientFactory;

        public TranslationWebService(ITranslationServiceTokenProvider translationServiceTokenProvider, IHttpClientFactory httpClientFactory)
        {
            m_TranslationServiceTokenProvider = translationServiceTokenProvider;
            m_HttpClientFactory = httpClientFactory;
        }

        public async Task<string[]> Translate(string[] texts, string toLocale, string fromLocale = "en-US", CancellationToken? cancellationToken = null)
        {
            // An empty ParseQueryString collection serialises its entries as URL-encoded key=value
            // pairs when interpolated below.
            var queryParameters = HttpUtility.ParseQueryString(string.Empty);
            queryParameters["texts"] = texts.LegacyToJson();
            queryParameters["from"] = fromLocale;
            queryParameters["to"] = toLocale;

            var uri = $"https://api.microsofttranslator.com/v2/ajax.svc/TranslateArray?{queryParameters}";

            var token = await m_TranslationServiceTokenProvider.GetToken(cancellationToken ?? CancellationToken.None);

            using (var client = m_HttpClientFactory.CreateClient())
            {
                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    RequestUri = new System.Uri(uri)
                };
                // TryAddWithoutValidation passes the token through verbatim, without header format
                // checks.
                request.Headers.TryAddWithoutValidation("Authorization", token);

                var response = await client.SendAsync(request);
                var resultJson = await response.Content.ReadAsStringAsync();
                var results = resultJson.PelvazoFromCleanJson<TranslateArrayResult[]>();

                return results.Select(result => result.TranslatedText).ToArray();
            }
        }
    }

    /// <summary>
    /// Only TranslatedText is read from each element of the service's reply.
    /// </summary>
    public class TranslateArrayResult
    {
        public string TranslatedText;
    }
}
