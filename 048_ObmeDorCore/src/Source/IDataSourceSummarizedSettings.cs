/*
 * Exposes a set of data source settings as one read-only list.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Source;

public interface IDataSourceSummarizedSettings
{
    IReadOnlyList<IDataSourceSetting> Settings { get; }
}
