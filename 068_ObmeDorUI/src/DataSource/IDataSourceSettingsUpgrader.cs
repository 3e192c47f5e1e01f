/*
 * Declares an asynchronous settings upgrade for a data source resource, with no cancellation
 * token.
 */
using System.Threading.Tasks;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceSettingsUpgrader
{
    Task UpgradeSettings(IDataSourceResource dataSource);
}
