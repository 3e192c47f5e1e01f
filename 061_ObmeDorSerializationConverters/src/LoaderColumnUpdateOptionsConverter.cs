using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

#nullable disable
namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Combines the data type converter and the name converter; either side of the options is
    /// converted only by its own injected converter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILoaderColumnUpdateOptionsConverter) })]
    public class LoaderColumnUpdateOptionsConverter : ReferenceTypeConverter<LoaderColumnUpdateOptions, SLoaderColumnUpdateOptions>, ILoaderColumnUpdateOptionsConverter
    {
        private IColumnDataTypeConverter fc;
        private IDatabaseObjectNameConverter fd;

        public LoaderColumnUpdateOptionsConverter(
          IColumnDataTypeConverter columnDataTypeConverter,
          IDatabaseObjectNameConverter nameConverter)
        {
            this.fc = columnDataTypeConverter;
            this.fd = nameConverter;
        }

        // The domain NameUpdateOptions is stored under the shorter key Name, and the reverse
        // method maps it back.
        protected override SLoaderColumnUpdateOptions ToSerializationModelWhenNotNull(
          LoaderColumnUpdateOptions domainModel)
        {
            return new SLoaderColumnUpdateOptions()
            {
                Name = this.fd.ToSerializationModel(domainModel.NameUpdateOptions),
                DataType = this.fc.ToSerializationModel(domainModel.DataType)
            };
        }

        protected override LoaderColumnUpdateOptions ToDomainModelWhenNotNull(
          SLoaderColumnUpdateOptions serializationModel)
        {
            return new LoaderColumnUpdateOptions()
            {
                DataType = this.fc.ToDomainModel(serializationModel.DataType),
                NameUpdateOptions = this.fd.ToDomainModel(serializationModel.Name)
            };
        }
    }
}
