using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.DataSourceProcess.Startup.Api.Console;
using Pelvazo.DataSourceProcess.Startup.Api.Dto;
using Xunit;

namespace Pelvazo.DataSourceProcess.Startup.Api.Tests
{
    public class ConsoleLogProtocolTests
    {
        [Fact]
        public void A_log_event_written_by_the_worker_is_read_back_by_the_host()
        {
            var sent = new ConsoleLogEvent
            {
                Level = ConsoleLogEventLevel.Warning,
                MessageTemplate = "Table {Table} unavailable",
                Properties = new Dictionary<string, string> { ["Table"] = "CUSTTABLE" },
                Timestamp = new DateTimeOffset(2026, 12, 13, 10, 0, 0, TimeSpan.Zero)
            };

            var line = ConsoleMessageFormat.LogMessageFormat(JsonConvert.SerializeObject(sent, ConsoleJsonSettings.Logging));

            Assert.Equal(ConsoleMessageFormat.LogMessagePrefix, line[0]);
            Assert.Contains("\"Level\":\"Warning\"", line);
            Assert.DoesNotContain("\"Exception\"", line);
            var received = JsonConvert.DeserializeObject<ConsoleLogEvent>(line.Substring(2), ConsoleJsonSettings.Logging);
            Assert.Equal(ConsoleLogEventLevel.Warning, received.Level);
            Assert.Equal("CUSTTABLE", received.Properties["Table"]);
            Assert.Equal(sent.Timestamp, received.Timestamp);
        }
    }
}
