namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Actions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts TestConnectionResult to and from its serialization model STestConnectionResult; implemented by <see cref="TestConnectionResultConverter"/>.
/// </summary>
public interface ITestConnectionResultConverter : ISerializationConverter<TestConnectionResult, STestConnectionResult>
{
}
