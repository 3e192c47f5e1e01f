/*
 * Turns a setting collection into a dictionary of object values keyed by string.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Source;

public interface IDataSourceSettingDictionaryConverter
{
    Dictionary<string, object> ToDictionarySettings(IDataSourceSettingCollection dataSourceSettingCollection);
}
