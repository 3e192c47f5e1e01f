/*
 * Defines an integer system setting, shown under the data-modelling category, that holds the
 * maximum pool size for remote data source processes. It defaults to 20 and has a minimum of 1.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance]
    public class RemoteDataSourceProcessMaxPoolSizeSetting : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public RemoteDataSourceProcessMaxPoolSizeSetting(ISystemSettingsStore store)
            : base(store)
        {
        }

        /// <summary>
        /// The value is read from and written to the system settings store under this key.
        /// </summary>
        public override string Key => "RemoteDataSourceProcessMaxPoolSize";

        protected override int DefaultValue => 20;
        public override int Minimum => 1;

        public string Category => DataModellingSettingsText.DataModelling;
        public string Caption => DataModellingSettingsText.DataSourceMaxPoolSizeCaption;
        public string Description => DataModellingSettingsText.DataSourceMaxPoolSizeDescription;
    }
}
