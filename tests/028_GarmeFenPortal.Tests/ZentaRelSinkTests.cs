using System;
using System.Net;
using System.Net.Sockets;
using GarmeFen.Core.Persistence;
using Serilog.Events;
using Serilog.Parsing;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ZentaRelSinkTests
    {
        [Fact]
        public void EventsStillBufferedAtDisposeAreWrittenToTheDatabase()
        {
            // A server that takes connections and never answers, so each open times out after a second.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            try
            {
                var port = ((IPEndPoint)server.LocalEndpoint).Port;
                var sink = new ZentaRelSink(new DatabaseConfiguration($"Data Source=127.0.0.1,{port};Initial Catalog=portal;User ID=portal;Password=portal;Connect Timeout=1;Pooling=false"));
                sink.Emit(new LogEvent(DateTimeOffset.Now, LogEventLevel.Information, null, new MessageTemplateParser().Parse("Portal stopping"), new LogEventProperty[0]));

                // The first event is sent at once; its batch fails and stays buffered for the next period.
                var first = server.AcceptTcpClientAsync();
                Assert.True(first.Wait(TimeSpan.FromSeconds(10)));
                sink.Dispose();

                Assert.True(server.Pending());
                first.Result.Close();
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
