using System;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Which long-running-query warning email went out last (068's LongRunningQueryNotifier writes it after each
    /// email; 028's AdminApiController resets it to NeverSentEmail); written from those callers.
    /// </summary>
    [SingleInstance]
    public class LongRunningQueryEmailArtifactSetting : JsonSetting<ISystemSettingsStore, LongRunningQueryEmailArtifact>
    {
        public LongRunningQueryEmailArtifactSetting(ISystemSettingsStore store) : base(store) { }

        public override string Key => "LongRunningQueryEmailArtifact";
        protected override LongRunningQueryEmailArtifact DefaultValue => LongRunningQueryEmailArtifact.NeverSentEmail;
    }

    /// <summary>
    /// When the last warning email was sent (UTC), and whether it was the final one (the grace period is over).
    /// </summary>
    public record LongRunningQueryEmailArtifact(bool FinalWarningSent, DateTime? LastEmailSent)
    {
        public static LongRunningQueryEmailArtifact NeverSentEmail => new(false, (DateTime?)null);
        public static LongRunningQueryEmailArtifact SentWarningEmail => new(false, DateTime.UtcNow);
        public static LongRunningQueryEmailArtifact GracePeriodOver => new(true, DateTime.UtcNow);
    }
}
