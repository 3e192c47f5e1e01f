using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using GarmeFen.Portal.Models.Diagnostics;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// A log event the browser sends to ClientLoggingController: its level, a Serilog message template with the
    /// values for its placeholders in order, and optional context properties.
    /// </summary>
    [UsedInTypeScript]
    public class ClientLogEvent
    {
        public LogEventLevel Level { get; set; }

        public string MessageTemplate { get; set; }

        public JToken[] MessageProperties { get; set; }

        public Dictionary<string, JToken> ContextProperties { get; set; }
    }
}
