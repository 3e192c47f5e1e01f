/*
 * Copies settings from a source data source resource into a target one.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionDataSourceSettingsCopier
    {
        void CopySettings(DataSourceResource source, DataSourceResource target);
    }
}
