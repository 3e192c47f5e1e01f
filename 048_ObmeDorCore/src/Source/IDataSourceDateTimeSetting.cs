/*
 * Describes a data source setting whose Value is a DateTime.
 */
using System;

namespace ObmeDor.Core.Source;
public interface IDataSourceDateTimeSetting : IDataSourceSetting
{
    DateTime Value { get; }
}
