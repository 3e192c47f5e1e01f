/*
 * Applies one data source setting as an update.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Commands {
    public interface IDataSourceSettingsMutator {
        void UpdateSetting(IDataSourceSetting setting);
    }
}
