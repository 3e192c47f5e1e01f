/*
 * Converts data source settings into a read-only list of serialization-model settings for summary.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceSettingSummaryProvider
{
    IReadOnlyList<ISDataSourceSetting> SummarizeSettings(IEnumerable<IDataSourceSetting> settings);
}
