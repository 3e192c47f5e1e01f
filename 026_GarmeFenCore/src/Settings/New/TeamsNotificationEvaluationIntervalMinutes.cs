using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Minutes between two passes of the AI notification runner (028 AINotificationRunner), which checks every active
    /// AI notification sent through the Teams bot. An alert's schedule can't fire more precisely than this; 15 is the
    /// value the runner's comment gives as its example.
    /// </summary>
    [SingleInstance]
    public class TeamsNotificationEvaluationIntervalMinutes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public TeamsNotificationEvaluationIntervalMinutes(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "TeamsNotificationEvaluationIntervalMinutes";

        protected override int DefaultValue => 15;
        public override int Minimum => 1;

        public override bool IsDebugSetting => true;

        public string Category => CoreSettingsText.cApiService;
        public string Caption => "Teams notification evaluation interval (minutes)";
        public string Description => "Minutes between two checks of the AI notifications sent through the Teams bot.";
    }
}
