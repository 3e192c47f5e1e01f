/*
 * Starts the portal's WAMP router from the real container and checks that a log call made over an
 * in-memory channel ends up in the portal's Serilog logger. MemorySettings keeps settings in
 * memory, so values written during the start can be read back. Events collects every logged event
 * for the final assertion and for the failure message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers.ServiceBus;
using Microsoft.Owin.Builder;
using Moq;
using ObmeDor.UI.DataSource;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.DependencyInjection;
using Pelvazo.Wamp;
using Pelvazo.Wamp.Owin;
using Pelvazo.Web.Core;
using Serilog;
using Serilog.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class WampRouterStartTests
    {
        private sealed class MemorySettings : ISystemSettingsStore
        {
            private readonly ConcurrentDictionary<string, string> _values = new();
            /// <summary>
            /// A key that was never written reads as null.
            /// </summary>
            public string GetSetting(ISetting setting) => _values.TryGetValue(setting.Key, out var v) ? v : null;
            public void RemoveSetting(string key) => _values.TryRemove(key, out _);
            public void ChangeSettings(Action<ISettingWriter> doChanges) => doChanges(new Writer(_values));
            private sealed class Writer(ConcurrentDictionary<string, string> values) : ISettingWriter
            {
                /// <summary>
                /// isSecure is not used, and every value is stored as given.
                /// </summary>
                public void Write(string key, string value, bool isSecure) => values[key] = value;
            }
        }

        private sealed class Events : ILogEventSink
        {
            public readonly ConcurrentQueue<Serilog.Events.LogEvent> Written = new();
            public void Emit(Serilog.Events.LogEvent logEvent) => Written.Enqueue(logEvent);
        }

        // The start's order: OWIN configures the router's transport and starts its startables, the persistence
        // upgrade completes; the router starter then starts the router, sets its tokens and tells the modeller's
        // logging channel, which joins the "logging" realm as callee. A data-source process's log call (caller token)
        // then reaches the portal's logger.
        [Fact]
        public async Task TheRouterStarterStartsTheRouterAndADataSourceProcesssLogCallReachesTheLoggingChannel()
        {
            // Gives the AppDomain the application path and virtual root a hosted application would
            // have.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var events = new Events();
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            builder.RegisterInstance(new MemorySettings()).As<ISystemSettingsStore>();
            builder.RegisterInstance(new AppDomainAppId("/LM/W3SVC/1/ROOT"));
            // The Verbose minimum level lets every event reach the Events sink.
            builder.RegisterInstance(new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(events).CreateLogger()).As<ILogger>();
            var container = builder.Build();

            // The transport is configured on a throwaway AppBuilder at /ws before the starter
            // starts.
            container.Resolve<IOwinWebSocketTransportProvider>().Configure(new AppBuilder(), "/ws");
            var starter = container.Resolve<IEnumerable<IOwinStartable>>().OfType<WampRouterStarter>().Single();
            ((IOwinStartable)starter).Start();
            ((GarmeFen.Core.Initialization.IAppStartupStatusObserver)starter).OnNext(InitializationStatus.PersistenceUpgraded);

            var tokens = container.Resolve<IWampRouterAuthenticationTokens>();
            // After the persistence upgrade, the logging caller token is set and parses as a GUID.
            Assert.True(Guid.TryParse(tokens.LoggingCaller, out _));
            // This channel plays the data-source process, joining the logging realm with the
            // caller token.
            var process = container.Resolve<IInMemoryChannelFactory>().CreateChannel("logging", tokens.LoggingCaller);
            await process.Open();
            // The logging channel starts as the start's startables do; the starter's next trigger tells it the router runs.
            container.Resolve<IEnumerable<IStartable>>().OfType<WampLoggingChannel>().Single().Start();
            ((GarmeFen.Core.Initialization.IAppStartupStatusObserver)starter).OnNext(InitializationStatus.PersistenceUpgraded);
            var written = new LogEvent
            {
                Level = LogEventLevelDto.Information, MessageTemplate = "Read {Rows} rows", Timestamp = DateTimeOffset.Now,
                Properties = new Dictionary<string, string> { ["Rows"] = "42" }
            };
            // The logging channel opens on the thread pool: the process calls until its callee is registered.
            for (var tries = 0; ; tries++)
            {
                try
                {
                    await process.RealmProxy.Services.GetCalleeProxy<ILoggerProxy>().Write(written, CancellationToken.None);
                    break;
                }
                catch (Exception) when (tries < 300)
                {
                    // With tries below 300 and 100 ms delays, the call is retried for about 30
                    // seconds.
                    await Task.Delay(100);
                }
                catch (Exception e)
                {
                    // After the last try, the Debug and higher events logged so far go into the
                    // exception message along with the final error.
                    throw new Exception(string.Join("\n", events.Written.Where(w => w.Level >= Serilog.Events.LogEventLevel.Debug).Select(w => w.RenderMessage() + " " + w.Exception)), e);
                }
            }

            // The property was sent as the string 42, so Serilog's rendering shows it quoted.
            Assert.Contains(events.Written, e => e.MessageTemplate.Text == "Read {Rows} rows" && e.Properties["Rows"].ToString() == "\"42\"");
        }
    }
}
