namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILastKnownColumnState to and from its serialization model SColumnReference; implemented by <see cref="LastKnownColumnStateConverter"/>.
/// </summary>
public interface ILastKnownColumnStateConverter : ISerializationConverter<ILastKnownColumnState, SColumnReference>
{
}
