/*
 * Serves as the OWIN startup entry point and hands the app builder to the static Startup, which
 * must be set before Configuration runs. When Startup is null, startup is treated as failed. An
 * error entry pointing at the startup log file is written to the Windows event log, with the
 * product name as source and cut to MaxMessageLength, and ApplicationStartupFailedException is
 * thrown.
 */
using System.Diagnostics;
using GarmeFen.Core;
using GarmeFen.Portal.Helpers.Logging;
using Pelvazo.Text;
using Owin;

namespace GarmeFen.Portal.Owin
{
    public class OwinStartupWrapper
    {
        private const int MaxMessageLength = 31839;

        internal static OwinStartup Startup { get; set; }

        public void Configuration(IAppBuilder app)
        {
            if (Startup == null)
            {
                var log = new EventLog
                {
                    Source = ProductInformation.Current.ProductName
                };

                var msg = $"Application failed to start. Startup log can be found at {PortalLoggerControl.CurrentStartupLogFilePath}.";
                log.WriteEntry(msg.Truncate(MaxMessageLength), EventLogEntryType.Error);

                throw new ApplicationStartupFailedException();
            }

            Startup.Configure(app);
        }
    }
}
