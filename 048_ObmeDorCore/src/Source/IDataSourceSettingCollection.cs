/*
 * Holds a versioned set of settings that can be enumerated or looked up by key.
 */
using System;
using System.Collections.Generic;


namespace ObmeDor.Core.Source;

public interface IDataSourceSettingCollection
{
    Version Version { get; }
    IEnumerable<IDataSourceSetting> Settings { get; }
    IDataSourceSetting GetSetting(string key);

}
