/*
 * Converts a source schema column to and from its serialization model. Name, caption, description
 * and flags are copied as they are, and the data type is mapped through the injected source data
 * type converter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof(ISourceColumnConverter)])]
    public class SourceColumnConverter : ReferenceTypeConverter<SourceSchemaColumn, SSourceColumn>, ISourceColumnConverter
    {
        private ISourceDataTypeConverter dataTypeConverter;

        public SourceColumnConverter(ISourceDataTypeConverter dataTypeConverter)
        {
            this.dataTypeConverter = dataTypeConverter;
        }
        protected override SSourceColumn ToSerializationModelWhenNotNull(SourceSchemaColumn domainModel)
        {
            // The domain Name is stored under ColumnName in the serialized form.
            return new SSourceColumn
            {
                ColumnName = domainModel.Name,
                DataType = dataTypeConverter.ToSerializationModel(domainModel.DataType),
                Caption = domainModel.Caption,
                Description = domainModel.Description,
                IsKey = domainModel.IsKey,
                IsRequired = domainModel.IsRequired,
                IsSystem = domainModel.IsSystem,
                IsRequiredForDeletes = domainModel.IsRequiredForDeletes
            };
        }

        protected override SourceSchemaColumn ToDomainModelWhenNotNull(SSourceColumn serializationModel)
        {
            // Arguments are positional and ordered differently from the serialized properties:
            // name, caption, IsKey, IsRequired, data type, description, IsSystem,
            // IsRequiredForDeletes. Adjacent boolean flags would still compile if swapped, so
            // reorder with care.
            return new SourceSchemaColumn(
                serializationModel.ColumnName, 
                serializationModel.Caption, 
                serializationModel.IsKey, 
                serializationModel.IsRequired, 
                dataTypeConverter.ToDomainModel(serializationModel.DataType),
                serializationModel.Description, 
                serializationModel.IsSystem, 
                serializationModel.IsRequiredForDeletes);
        }
    }
}
