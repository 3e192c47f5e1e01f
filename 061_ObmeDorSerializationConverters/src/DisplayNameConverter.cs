/*
 * Maps a DisplayName to and from its plain string. Serializing returns Value, and deserializing
 * wraps the string in a new DisplayName; the database object name converter uses this for the
 * display part.
 */
using ObmeDor.Core.DomainModel;
using Autofac.AttributeExtensions;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IDisplayNameConverter) })]
    public class DisplayNameConverter : ReferenceTypeConverter<DisplayName, string>, IDisplayNameConverter
    {
        protected override string ToSerializationModelWhenNotNull(DisplayName domainModel)
        {
            return domainModel.Value;
        }

        protected override DisplayName ToDomainModelWhenNotNull(string serializationModel)
        {
            return new DisplayName(serializationModel);
        }
    }
}
