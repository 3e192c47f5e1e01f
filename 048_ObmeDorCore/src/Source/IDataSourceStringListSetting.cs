/*
 * Describes a setting whose Value is a read-only list of strings.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Source;

public interface IDataSourceStringListSetting : IDataSourceSetting
{
    IReadOnlyList<string> Value { get; }
}
