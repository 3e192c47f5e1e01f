/*
 * Maps user parameters to and from SParameter. Id, name, description and value are copied
 * directly. The data type is handed to the injected column data type converter, so its
 * PrimitiveType mapping and its picklist rejection apply to parameters as well.
 */
namespace ObmeDor.Serialization.Converters
{
    using ObmeDor.Core.DomainModel.Parameters;
    using ObmeDor.SerializationModel;

    public class ParameterConverter : ReferenceTypeConverter<UserParameter, SParameter>, IParameterConverter
    {
        /// <summary>
        /// Set once by the constructor; both conversion directions dereference it, so a null here
        /// fails on first use.
        /// </summary>
        private IColumnDataTypeConverter m_columnDataTypeConverter;

        public ParameterConverter(IColumnDataTypeConverter columnDataTypeConverter)
        {
            m_columnDataTypeConverter = columnDataTypeConverter;
        }

        protected override SParameter ToSerializationModelWhenNotNull(UserParameter domainModel)
        {
            return new SParameter
            {
                Id = domainModel.Id,
                Name = (string)domainModel.Name,
                Description = domainModel.Description,
                DataType = m_columnDataTypeConverter.ToSerializationModel(domainModel.DataType),
                Value = domainModel.Value
            };
        }

        protected override UserParameter ToDomainModelWhenNotNull(SParameter serializationModel)
        {
            // The plain id and name are wrapped back into ParameterId and ParameterName, reversing
            // the string cast applied when serializing.
            return new UserParameter(new ParameterId(serializationModel.Id))
            {
                DataType = m_columnDataTypeConverter.ToDomainModel(serializationModel.DataType),
                Name = new ParameterName(serializationModel.Name),
                Description = serializationModel.Description,
                Value = serializationModel.Value
            };
        }
    }
}
