/*
 * Compares two summarized data source setting sets for equality of their values.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceSettingCollectionValueComparer
{
    bool AreEqual(IDataSourceSummarizedSettings settings1, IDataSourceSummarizedSettings settings2);
}
