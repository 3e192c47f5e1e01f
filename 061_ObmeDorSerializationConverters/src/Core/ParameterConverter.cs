/*
 * Converts a user parameter between its domain form and its serialized form. Id and Name are
 * unwrapped to their raw values for saving and wrapped again in ParameterId and ParameterName on
 * loading. The data type goes through the column data type converter, and Description and Value
 * are copied unchanged.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(IParameterConverter) })]
    public class ParameterConverter :
        ReferenceTypeConverter
            <UserParameter, SParameter>,
        IParameterConverter

    {
        private readonly IColumnDataTypeConverter columnDataTypeConverter;

        public ParameterConverter(IColumnDataTypeConverter columnDataTypeConverter)
        {
            this.columnDataTypeConverter = columnDataTypeConverter;
        }

        protected override SParameter ToSerializationModelWhenNotNull(UserParameter domainModel)
        {
            return new SParameter
            {
                Id = domainModel.Id.Value,
                Name = domainModel.Name.Value,
                Description = domainModel.Description,
                DataType = columnDataTypeConverter.ToSerializationModel(domainModel.DataType),
                Value = domainModel.Value
            };
        }

        protected override UserParameter ToDomainModelWhenNotNull(SParameter serializationModel)
        {
            // Only the id is passed to the constructor; data type, name, description and value are
            // set afterwards by the object initializer.
            return new UserParameter(new ParameterId(serializationModel.Id))
            {
                DataType = columnDataTypeConverter.ToDomainModel(serializationModel.DataType),
                Name = new ParameterName(serializationModel.Name),
                Description = serializationModel.Description,
                Value = serializationModel.Value
            };
        }
    }
}
