using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

#nullable disable
namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Builds a model name from its display text and database name, each converted by its own
    /// injected converter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IModelNameConverter) })]
    public class ModelNameConverter : ReferenceTypeConverter<IModelName, SModelName>, IModelNameConverter
    {
        private IDatabaseNameConverter ff;
        private ILocalizableStringConverter fg;

        public ModelNameConverter(
          IDatabaseNameConverter databaseNameConverter,
          ILocalizableStringConverter localizableStringConverter)
        {
            this.ff = databaseNameConverter;
            this.fg = localizableStringConverter;
        }

        // The database name is taken from SerializableDatabaseName, and the
        // ShouldUseDisplayForDatabase flag is kept alongside it.
        protected override SModelName ToSerializationModelWhenNotNull(IModelName domainModel)
        {
            return new SModelName()
            {
                Display = this.fg.ToSerializationModel(domainModel.Display),
                Database = this.ff.ToSerializationModel(domainModel.SerializableDatabaseName),
                ShouldUseDisplayForDatabase = domainModel.ShouldUseDisplayForDatabase
            };
        }

        protected override IModelName ToDomainModelWhenNotNull(SModelName serializationModel)
        {
            return new ModelName(this.fg.ToDomainModel(serializationModel.Display), this.ff.ToDomainModel(serializationModel.Database), serializationModel.ShouldUseDisplayForDatabase);
        }
    }
}
