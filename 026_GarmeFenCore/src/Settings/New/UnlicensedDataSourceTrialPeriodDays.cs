/*
 * Defines an integer trial period in days for unlicensed data sources that defaults to 60, sits in
 * the Licensing category and is flagged as a debug setting.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class UnlicensedDataSourceTrialPeriodDays : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public UnlicensedDataSourceTrialPeriodDays(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "UnlicensedDataSourceTrialPeriodDays";

        /// <summary>
        /// Setting Maximum below int.MaxValue turns on IntegerSetting's range check, so 61 is
        /// rejected. Minimum stays int.MinValue.
        /// </summary>
        public override int Maximum => 60;
        protected override int DefaultValue => 60;
        public override bool IsDebugSetting => true;
        public string Category => CoreSettingsText.cLicensing;
        public string Caption => CoreSettingsText.UnlicensedDataSourceTrialPeriodDaysCaption;
        public string Description => CoreSettingsText.UnlicensedDataSourceTrialPeriodDaysDescription;
    }
}
