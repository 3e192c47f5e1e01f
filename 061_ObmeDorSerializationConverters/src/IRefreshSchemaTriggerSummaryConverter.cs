namespace ObmeDor.Serialization.Converters;

using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.DataSources;

/// <summary>
/// Converts RefreshSchemaTriggerSummary to and from its serialization model SRefreshSchemaTriggerSummary; implemented by <see cref="RefreshSchemaTriggerSummaryConverter"/>.
/// </summary>
public interface IRefreshSchemaTriggerSummaryConverter : ISerializationConverter<RefreshSchemaTriggerSummary, SRefreshSchemaTriggerSummary>
{
}
