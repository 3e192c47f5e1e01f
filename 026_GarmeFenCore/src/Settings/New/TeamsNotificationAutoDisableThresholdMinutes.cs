using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Minutes a Teams bot notification may keep failing (evaluation or sending) before 028's
    /// TeamsAiNotificationSchedulerService disables it and tells the user. Measured from the first failure of an
    /// unbroken streak; 60 is the value the scheduler's comment gives as its example.
    /// </summary>
    [SingleInstance]
    public class TeamsNotificationAutoDisableThresholdMinutes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public TeamsNotificationAutoDisableThresholdMinutes(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "TeamsNotificationAutoDisableThresholdMinutes";

        protected override int DefaultValue => 60;
        public override int Minimum => 1;

        public override bool IsDebugSetting => true;

        public string Category => CoreSettingsText.cApiService;
        public string Caption => "Teams notification auto-disable threshold (minutes)";
        public string Description => "Minutes a Teams bot notification may keep failing before it is disabled.";
    }
}
