/*
 * Base class for the package-specific setting categories. Each subclass names its package in
 * AppliesTo and extends ConnectionSettings, which starts with "metadata". AdditionalSettings is
 * not virtual, so every subclass reports the single "companies" category.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart
{
    public abstract class SageX3DataSourceSettingCategories : IDataSourceSettingCategories
    {
        public abstract IEnumerable<DataSourcePackageId> AppliesTo { get; }

        public virtual IEnumerable<SettingCategory> ConnectionSettings
        {
            get
            {
                yield return new SettingCategory("metadata");
            }
        }

        public IEnumerable<SettingCategory> AdditionalSettings
        {
            get
            {
                yield return new SettingCategory("companies");
            }
        }
    }
}
