/*
 * Maps a DatabaseName to and from its plain string. Serializing returns Value, and deserializing
 * wraps the string in a new DatabaseName, with no other checks in this class.
 */
using ObmeDor.Core.DomainModel;
using Autofac.AttributeExtensions;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IDatabaseNameConverter) })]
    public class DatabaseNameConverter : ReferenceTypeConverter<DatabaseName, string>, IDatabaseNameConverter
    {
        protected override string ToSerializationModelWhenNotNull(DatabaseName domainModel)
        {
            return domainModel.Value;
        }

        protected override DatabaseName ToDomainModelWhenNotNull(string serializationModel)
        {
            return new DatabaseName(serializationModel);
        }
    }
}
