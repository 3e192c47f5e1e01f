/*
 * Maps an AttributeId to and from its plain string form. Outbound uses the explicit conversion to
 * string, and inbound wraps the string in a new AttributeId.
 */
using Autofac.AttributeExtensions;
using ObmeDor.CubeModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IAttributeIdConverter) })]
    public class AttributeIdConverter : ReferenceTypeConverter<AttributeId, string>, IAttributeIdConverter
    {
        protected override string ToSerializationModelWhenNotNull(AttributeId domainModel)
        {
            return (string)domainModel;
        }

        protected override AttributeId ToDomainModelWhenNotNull(string serializationModel)
        {
            return new AttributeId(serializationModel);
        }
    }
}
