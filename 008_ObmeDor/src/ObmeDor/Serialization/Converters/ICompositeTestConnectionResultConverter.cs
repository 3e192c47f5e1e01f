namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts CompositeTestConnectionResult to and from its serialization model IList<STestConnectionResult>; implemented by <see cref="CompositeTestConnectionResultConverter"/>.
/// </summary>
public interface ICompositeTestConnectionResultConverter : ISerializationConverter<CompositeTestConnectionResult, IList<STestConnectionResult>>
{
}
