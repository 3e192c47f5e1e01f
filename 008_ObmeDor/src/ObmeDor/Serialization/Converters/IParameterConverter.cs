namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts UserParameter to and from its serialization model SParameter; implemented by <see cref="ParameterConverter"/>.
/// </summary>
public interface IParameterConverter : ISerializationConverter<UserParameter, SParameter>
{
}
