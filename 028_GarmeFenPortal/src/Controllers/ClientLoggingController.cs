/*
 * Receives log events posted from the browser as JSON and replays them into the server's Serilog
 * logger, mapping the client's level enum onto Serilog levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Mvc;
using Newtonsoft.Json.Linq;
using Serilog;
using GarmeFen.Portal.Models.Diagnostics;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;
using MvcController = System.Web.Mvc.Controller;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class ClientLoggingController : MvcController
    {
        public ClientLoggingController(ILogger log)
        {
            this.log = log;
        }

        public void LogEvent([FromJsonNetBody] ClientLogEvent logEvent)
        {
            // Each context property is added with ForContext. JSON objects and arrays stay JTokens
            // and are destructured, while scalars are unwrapped to plain values. A null property
            // set is treated as empty.
            var logger =  (logEvent.ContextProperties ?? Enumerable.Empty<KeyValuePair<string, JToken>>()) 
                .Aggregate(log, (l, prop) => 
                    l.ForContext(prop.Key, LogPropertyValue(prop.Value), LogPropertyValue(prop.Value) is JToken));
            // A level outside the six known values throws before anything is written.
            var level = logEvent.Level switch
            {
                LogEventLevel.Verbose => Serilog.Events.LogEventLevel.Verbose,
                LogEventLevel.Debug => Serilog.Events.LogEventLevel.Debug,
                LogEventLevel.Information => Serilog.Events.LogEventLevel.Information,
                LogEventLevel.Warning => Serilog.Events.LogEventLevel.Warning,
                LogEventLevel.Error => Serilog.Events.LogEventLevel.Error,
                LogEventLevel.Fatal => Serilog.Events.LogEventLevel.Fatal,
                _ => throw new ArgumentOutOfRangeException(nameof(logEvent.Level)),
            };
            
            logger.Write(level, logEvent.MessageTemplate, logEvent.MessageProperties.Select(LogPropertyValue).ToArray());
        }

        /// <summary>
        /// Example: a JValue holding 5 becomes its plain CLR value, while a JObject is returned as
        /// is.
        /// </summary>
        private static object LogPropertyValue(JToken jToken)
        {
            return jToken is JValue value ? value.Value : jToken;
        }

        private ILogger log;
    }
}
