/*
 * Converts the options that say how a loader updates a column to and from
 * SLoaderColumnUpdateOptions. The options have a data type part and a name part, and each goes
 * through its own injected converter. The two directions mirror each other: NameUpdateOptions is
 * stored as Name, and DataType as DataType.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

#nullable disable
namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(ILoaderColumnUpdateOptionsConverter) })]
    public class LoaderColumnUpdateOptionsConverter : ReferenceTypeConverter<LoaderColumnUpdateOptions, SLoaderColumnUpdateOptions>, ILoaderColumnUpdateOptionsConverter
    {
        private IColumnDataTypeConverter columnDataTypeConverter;
        // Converts the name part of the options; it is applied to NameUpdateOptions, not to a
        // plain name string.
        private IDatabaseObjectNameConverter nameConverter;

        public LoaderColumnUpdateOptionsConverter(
          IColumnDataTypeConverter columnDataTypeConverter,
          IDatabaseObjectNameConverter nameConverter)
        {
            this.columnDataTypeConverter = columnDataTypeConverter;
            this.nameConverter = nameConverter;
        }

        protected override SLoaderColumnUpdateOptions ToSerializationModelWhenNotNull(
          LoaderColumnUpdateOptions domainModel)
        {
            return new SLoaderColumnUpdateOptions()
            {
                Name = this.nameConverter.ToSerializationModel(domainModel.NameUpdateOptions),
                DataType = this.columnDataTypeConverter.ToSerializationModel(domainModel.DataType)
            };
        }

        protected override LoaderColumnUpdateOptions ToDomainModelWhenNotNull(
          SLoaderColumnUpdateOptions serializationModel)
        {
            // Both properties are assigned on a freshly built instance, so any other member of
            // LoaderColumnUpdateOptions keeps the value its parameterless constructor gives it.
            return new LoaderColumnUpdateOptions()
            {
                DataType = this.columnDataTypeConverter.ToDomainModel(serializationModel.DataType),
                NameUpdateOptions = this.nameConverter.ToDomainModel(serializationModel.Name)
            };
        }
    }
}
