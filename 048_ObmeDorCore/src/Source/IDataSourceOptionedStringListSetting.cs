/*
 * Describes a setting whose Value is a read-only list of entries, each pairing a Caption with a
 * string Value.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Source;

public interface IDataSourceOptionedStringListSetting : IDataSourceSetting
{
    IReadOnlyList<IOptionedString> Value { get; }
}

public interface IOptionedString
{
    string Caption { get; }
    string Value { get; }
}
