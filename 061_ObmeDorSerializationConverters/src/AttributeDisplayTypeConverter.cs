/*
 * Converts attribute display-type values between the domain model and the serialization model by
 * calling the ConvertByName extension in each direction. The class holds no state and is
 * registered as a single instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IAttributeDisplayTypeConverter) })]
    public class AttributeDisplayTypeConverter : IAttributeDisplayTypeConverter
    {
        public AttributeDisplayType ToDomainModel(SAttributeDisplayType serializationModel)
        {
            return serializationModel.ConvertByName<AttributeDisplayType>();
        }

        public SAttributeDisplayType ToSerializationModel(AttributeDisplayType domainModel)
        {
            return domainModel.ConvertByName<SAttributeDisplayType>();
        }
    }
}
