/*
 * Looks up a SendGrid dynamic template by code and brand, falling back to the shared fallback
 * brand when the requested brand has none. FindTemplate fetches the full template list once per
 * call through the client wrapper, then searches that list at most twice, logging a warning before
 * the second search. A failed fetch or an empty list gives an empty result, so the outcome is no
 * template rather than an error.
 */
namespace GarmeFen.Portal.Helpers.Email
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using SendGrid;
    using Serilog;
    using GarmeFen.Core;
    using Pelvazo.Collections;

    [SingleInstance(As = new[] { typeof(ISendGridEmailTemplateProvider) })]
    public class SendGridEmailTemplateProvider : ISendGridEmailTemplateProvider
    {
        // Brand searched when the requested brand lacks the template; it is compared
        // case-insensitively, like the requested brand.
        internal const string FallbackBrand = "fallback";

        private readonly ISendGridClientWrapper sendGridClientWrapper;
        private readonly ILogger log;

        public SendGridEmailTemplateProvider(ISendGridClientWrapper sendGridClientWrapper, ILogger log)
        {
            this.sendGridClientWrapper = sendGridClientWrapper;
            this.log = log;
        }

        public async Task<Maybe<EmailTemplateInfo>> FindTemplate(string templateCode, string brand, CancellationToken cancellationToken)
        {
            var allTemplates = await GetAllTemplates(cancellationToken).ConfigureAwait(false);

            // Search for a matching template in the given brand
            return GetMatchingTemplate(allTemplates, templateCode, brand)
                .OrMaybe(() =>
                {
                    // Otherwise search the template in the fallback brand
                    this.log.Warning("Missing {Template} email template for {BrandId}", templateCode, brand);

                    // Reuses the list already fetched, so the fallback costs no second request.
                    // Example: code "welcome" for brand "brandA", where the only welcome template
                    // has brand "Fallback", returns that template after the warning.
                    return GetMatchingTemplate(allTemplates, templateCode, FallbackBrand);
                });
        }

        private async Task<List<EmailTemplateInfo>> GetAllTemplates(CancellationToken cancellationToken)
        {
            // Retrieve all dynamic templates
            var response = await this.sendGridClientWrapper.RequestAsync(
                SendGridClient.Method.GET,
                urlPath: "templates?generations=dynamic",
                cancellationToken: cancellationToken).ConfigureAwait(false);

            // Any status other than 200, including other success codes, is treated as no
            // templates, so FindTemplate returns none instead of throwing.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<EmailTemplateInfo>();
            }

            var responseBody = await response.Body.ReadAsStringAsync().ConfigureAwait(false);

            // The snake-case naming strategy maps the lower-case JSON field names onto the
            // Pascal-case properties.
            var responseEntity = JsonConvert.DeserializeObject<SendGridEmailTemplatesResponse>(responseBody, JsonSerializerSettings);

            return responseEntity?.Templates.ToList() ?? new List<EmailTemplateInfo>();
        }

        private static Maybe<EmailTemplateInfo> GetMatchingTemplate(IEnumerable<EmailTemplateInfo> templates, string templateCode, string brand)
        {
            return templates.FirstOrNone(template => string.Equals(template.Code, templateCode, StringComparison.OrdinalIgnoreCase) && string.Equals(template.Brand, brand, StringComparison.OrdinalIgnoreCase));
        }

        // Builds a new settings instance on every access.
        internal static JsonSerializerSettings JsonSerializerSettings => new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver
            {
                NamingStrategy = new SnakeCaseNamingStrategy()
            }
        };
    }

    internal class SendGridEmailTemplatesResponse
    {
        public required List<EmailTemplateInfo> Templates { get; set; }
    }
}
