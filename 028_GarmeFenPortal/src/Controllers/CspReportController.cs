/*
 * Receives browser Content Security Policy violation reports and writes each one to the log as a
 * warning. Report reads the raw request body, deserializes it into CspRequest, and attaches the
 * nested CspReport to the log event as a structured property. The route allows anonymous calls and
 * calls made before startup completes, so reports are accepted whenever the browser sends them.
 */
using System.IO;
using System.Web.Mvc;
using Newtonsoft.Json;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Admin;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(AllowAnonymous = true, AllowPreStartup = true, LowLogLevel = true)]

    public class CspReportController : Controller
    {
        private ILogger _logger;

        public CspReportController(ILogger logger)
        {
            _logger = logger;
        }

        public void Report()
        {
            using (var reader = new StreamReader(HttpContext.Request.InputStream))
            {
                var request = JsonConvert.DeserializeObject<CspRequest>(reader.ReadToEnd());
                // Passing true destructures the report, so its fields are logged as separate
                // properties rather than as one string.
                _logger.ForContext("Report", request.CspReport, true)
                    .Warning("Content Security Policy violation");
            }
        }
    }

    public class CspRequest
    {
        [JsonProperty(PropertyName = "csp-report")]
        public CspReport CspReport { get; set; }
    }

    public class CspReport
    {
        [JsonProperty(PropertyName = "blocked-uri")]
        public string BlockedUri { get; set; }

        /// <summary>
        /// Without a JsonProperty attribute, Newtonsoft.Json still binds the lowercase disposition
        /// key, because its property name matching is case-insensitive.
        /// </summary>
        public string Disposition { get; set; }

        [JsonProperty(PropertyName = "document-uri")]
        public string DocumentUri { get; set; }

        [JsonProperty(PropertyName = "effective-directive")]
        public string EffectiveDirective { get; set; }

        [JsonProperty(PropertyName = "original-policy")]
        public string OriginalPolicy { get; set; }

        public string Referrer { get; set; }

        [JsonProperty(PropertyName = "script-sample")]
        public string ScriptSample { get; set; }

        [JsonProperty(PropertyName = "status-code")]
        public string StatusCode { get; set; }

        [JsonProperty(PropertyName = "violated-directive")]
        public string ViolatedDirective { get; set; }
    }
}
