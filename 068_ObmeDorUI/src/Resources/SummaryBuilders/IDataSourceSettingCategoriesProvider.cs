/*
 * Returns the setting categories defined for one data source package.
 */
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public interface IDataSourceSettingCategoriesProvider
    {
        IDataSourceSettingCategories GetCategories(DataSourcePackageId packageId);
    }
}
