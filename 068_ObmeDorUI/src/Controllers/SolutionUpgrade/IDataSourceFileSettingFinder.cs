/*
 * Returns a data source's file setting from its state, wrapped in Maybe because it may be absent.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface IDataSourceFileSettingFinder
    {
        Maybe<IDataSourceFileSetting> GetFileSetting(IDataSourceState state);
    }
}
