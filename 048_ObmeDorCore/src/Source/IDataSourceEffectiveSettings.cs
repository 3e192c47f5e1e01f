/*
 * Contract exposing the settings that apply to a data source.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Source;

public interface IDataSourceEffectiveSettings
{
    IEnumerable<IDataSourceSetting> Settings { get; }
}
