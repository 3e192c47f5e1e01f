/*
 * Integer system setting for the warehouse query timeout, stored under the key
 * "WarehouseQueryTimeout" in the system settings store. The default is 240 and the minimum is 1.
 * Category, caption and description come from CoreSettingsText and describe the setting for
 * display as a visible system setting.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Autofac's SingleInstance attribute makes one shared instance serve all who resolve it.
    /// </summary>
    [SingleInstance]
    public class WarehouseQueryTimeoutSetting 
        : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public WarehouseQueryTimeoutSetting(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get
            {
                return "WarehouseQueryTimeout";
            }
        }

        /// <summary>
        /// Gives 240 as the default value when the base setting class asks for one.
        /// </summary>
        protected override int DefaultValue
        {
            get
            {
                return 240;
            }
        }

        /// <summary>
        /// A lower bound of 1 puts zero and negative values below the range.
        /// </summary>
        public override int Minimum
        {
            get
            {
                return 1;
            }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pWarehouseQueryTimeoutMinutes; }
        }

        public string Description
        {
            get { return CoreSettingsText.pWarehouseQueryTimeoutMinutes_Desc; }
        }
    }
}
