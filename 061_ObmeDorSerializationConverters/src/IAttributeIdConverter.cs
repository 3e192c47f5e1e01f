namespace ObmeDor.Serialization.Converters;

using ObmeDor.CubeModel;

/// <summary>
/// Converts AttributeId to and from its serialization model string; implemented by <see cref="AttributeIdConverter"/>.
/// </summary>
public interface IAttributeIdConverter : ISerializationConverter<AttributeId, string>
{
}
