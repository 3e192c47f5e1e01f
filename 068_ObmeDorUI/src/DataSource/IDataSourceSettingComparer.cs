/*
 * Declares a bool comparison of two setting collections, limited to the given keys.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceSettingComparer
{
    bool Equals(IDataSourceSettingCollection settings1, IDataSourceSettingCollection settings2, IEnumerable<string> keys);
}
