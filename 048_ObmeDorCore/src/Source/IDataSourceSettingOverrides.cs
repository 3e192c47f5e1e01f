/*
 * Holds a version and a list of settings to override. ChangeSetting takes one setting and returns
 * an overrides object.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Logging;

namespace ObmeDor.Core.Source;

public interface IDataSourceSettingOverrides
{
    Version Version { get; }
    IReadOnlyList<IDataSourceSetting> Settings { get; }

    IDataSourceSettingOverrides ChangeSetting(IDataSourceSetting setting);
}
