/*
 * Defines four system settings over the same store: a timeout in minutes, a start timestamp, an
 * error report age in days and a report interval. The integer settings rely on
 * IntegerSetting.Validate and the interval on TimeSpanSetting.Validate to reject out-of-range
 * writes, while the timestamp has no bounds. Three of them implement IVisibleSystemSetting and
 * supply a category, caption and description; the start time has no UI metadata.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class DrainingModeTimeoutMinutes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public DrainingModeTimeoutMinutes(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "DrainingModeTimeoutMinutes";

        protected override int DefaultValue => 600;
        /// <summary>
        /// Maximum is left at int.MaxValue, so only this lower bound is checked. Writing 0 produces
        /// the log message "DrainingModeTimeoutMinutes must be greater than 0".
        /// </summary>
        public override int Minimum => 1;

        public override bool IsDebugSetting => true;
        
        public string Category => CoreSettingsText.cPublishing;
        public string Caption => CoreSettingsText.DrainingModeTimeoutMinutesCaption;
        public string Description => CoreSettingsText.DrainingModeTimeoutMinutesDescription;
    }

    [SingleInstance]
    public class DrainingModeStartTime : DateTimeSetting<ISystemSettingsStore>
    {
        public DrainingModeStartTime(ISystemSettingsStore store) : base(store)
        {
        }

        /// <summary>
        /// Stored in the DateTime round-trip format; an unset value reads as DateTime.MinValue.
        /// </summary>
        public override string Key => "DrainingModeStartTime";
    }

    [SingleInstance]
    public class ErrorReportAgeDays : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public ErrorReportAgeDays(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "ErrorReportAgeDays";

        public string Category => CoreSettingsText.cMiscellaneous;
        public string Caption => CoreSettingsText.pErrorReportAgeDays;
        public string Description => CoreSettingsText.pErrorReportAgeDays_Desc;

        protected override int DefaultValue => 7;
        /// <summary>
        /// Zero is accepted here. Writing -1 fails the lower-bound check, and the message states
        /// the bound as Minimum - 1, which is -1.
        /// </summary>
        public override int Minimum => 0;

        public override IEnumerable<FeatureSwitch> FeatureSwitches => new[] { CoreSwitch.ErrorReport };
    }

    [SingleInstance]
    public class ProcessRunInfoReportInterval : TimeSpanSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public ProcessRunInfoReportInterval(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "ProcessRunInfoReportInterval";

        public string Category => CoreSettingsText.cMiscellaneous;
        public string Caption => CoreSettingsText.pProcessRunInfoReportInterval;
        public string Description => CoreSettingsText.pProcessRunInfoReportInterval_Desc;

        /// <summary>
        /// The one-day default lies inside the range of 5 seconds to 30 days. Both bounds are
        /// inclusive, so exactly 5 seconds or exactly 30 days is accepted.
        /// </summary>
        protected override TimeSpan DefaultValue => TimeSpan.FromDays(1);
        public override TimeSpan Minimum => TimeSpan.FromSeconds(5);
        public override TimeSpan Maximum => TimeSpan.FromDays(30);

        public override bool IsDebugSetting => true;
    }
}
