/*
 * Converts a model name to and from SModelName. SModelName keeps a localizable display name, a
 * database name, and a flag saying whether the display name should be used for the database. The
 * display name is delegated to ILocalizableStringConverter and the database name to
 * IDatabaseNameConverter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

#nullable disable
namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IModelNameConverter) })]
    public class ModelNameConverter : ReferenceTypeConverter<IModelName, SModelName>, IModelNameConverter
    {
        private IDatabaseNameConverter databaseNameConverter;
        private ILocalizableStringConverter localizableStringConverter;

        public ModelNameConverter(
          IDatabaseNameConverter databaseNameConverter,
          ILocalizableStringConverter localizableStringConverter)
        {
            this.databaseNameConverter = databaseNameConverter;
            this.localizableStringConverter = localizableStringConverter;
        }

        protected override SModelName ToSerializationModelWhenNotNull(IModelName domainModel)
        {
            // The database name is read from SerializableDatabaseName and the flag is stored next
            // to it, so both the name and the choice of which name to use survive a round trip.
            return new SModelName()
            {
                Display = this.localizableStringConverter.ToSerializationModel(domainModel.Display),
                Database = this.databaseNameConverter.ToSerializationModel(domainModel.SerializableDatabaseName),
                ShouldUseDisplayForDatabase = domainModel.ShouldUseDisplayForDatabase
            };
        }

        protected override IModelName ToDomainModelWhenNotNull(SModelName serializationModel)
        {
            // Reading back always builds the concrete ModelName, whichever IModelName
            // implementation was serialized.
            return new ModelName(this.localizableStringConverter.ToDomainModel(serializationModel.Display), this.databaseNameConverter.ToDomainModel(serializationModel.Database), serializationModel.ShouldUseDisplayForDatabase);
        }
    }
}
