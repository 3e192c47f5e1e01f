/*
 * Groups connection and additional setting categories and names the data source packages those
 * categories apply to.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    public interface IDataSourceSettingCategories
    {
        IEnumerable<DataSourcePackageId> AppliesTo { get; }
        IEnumerable<SettingCategory> ConnectionSettings { get; }
        IEnumerable<SettingCategory> AdditionalSettings { get; }
    }
}
