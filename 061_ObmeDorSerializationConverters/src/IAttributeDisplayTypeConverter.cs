namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts AttributeDisplayType to and from its serialization model SAttributeDisplayType; implemented by <see cref="AttributeDisplayTypeConverter"/>.
/// </summary>
public interface IAttributeDisplayTypeConverter : ISerializationConverter<AttributeDisplayType, SAttributeDisplayType>
{
}
