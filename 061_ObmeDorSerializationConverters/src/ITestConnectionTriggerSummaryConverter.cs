namespace ObmeDor.Serialization.Converters;

using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts TestConnectionTriggerSummary to and from its serialization model STestConnectionTriggerSummary; implemented by <see cref="TestConnectionTriggerSummaryConverter"/>.
/// </summary>
public interface ITestConnectionTriggerSummaryConverter : ISerializationConverter<TestConnectionTriggerSummary, STestConnectionTriggerSummary>
{
}
