/*
 * Converts a common pipeline column as recorded in a template's last known state. The id is
 * unwrapped to its raw value for saving and wrapped again in a CommonPipelineColumnId on loading.
 * Name and description both go through the localizable string converter, the data type goes
 * through the column data type converter, and the Optional flag is copied as is.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(ILastKnownCommonPipelineColumnConverter) })]

    public class LastKnownCommonPipelineColumnConverter :
        ReferenceTypeConverter<
            CommonPipelineColumn,
            SCdmColumn>,
        ILastKnownCommonPipelineColumnConverter

    {
        private readonly IColumnDataTypeConverter dataTypeConverter;
        private readonly ILocalizableStringConverter localizableStringConverter;

        public LastKnownCommonPipelineColumnConverter(IColumnDataTypeConverter dataTypeConverter, ILocalizableStringConverter localizableStringConverter)
        {
            this.dataTypeConverter = dataTypeConverter;
            this.localizableStringConverter = localizableStringConverter;
        }

        
        protected override SCdmColumn ToSerializationModelWhenNotNull(CommonPipelineColumn domainModel)
        {
            return new SCdmColumn
            {
                Id = domainModel.Id.Value,
                Name = localizableStringConverter.ToSerializationModel(domainModel.Name),
                Description = localizableStringConverter.ToSerializationModel(domainModel.Description),
                DataType = dataTypeConverter.ToSerializationModel(domainModel.DataType),
                Optional = domainModel.Optional
            };
        }

        // Constructor arguments follow the order id, name, description, data type, optional.
        // Swapping name and description would still compile because both use the same converter,
        // so the order here must match the serialized fields.
        protected override CommonPipelineColumn ToDomainModelWhenNotNull(SCdmColumn serializationModel)
        {
            return new CommonPipelineColumn(new CommonPipelineColumnId(serializationModel.Id),
                localizableStringConverter.ToDomainModel(serializationModel.Name),
                localizableStringConverter.ToDomainModel(serializationModel.Description),
                dataTypeConverter.ToDomainModel(serializationModel.DataType),
                serializationModel.Optional);
        }
    }
}
