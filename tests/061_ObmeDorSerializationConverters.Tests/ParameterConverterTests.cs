/*
 * Converts a user parameter to the serialization model and back, and checks the saved and loaded
 * forms. The theory runs once with each of the two parameter converters, which share the same
 * interface and take the same ColumnDataTypeConverter. A second test checks that a date-time data
 * type keeps its time zone through the data type converter alone.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Xunit;
using CoreParameterConverter = ObmeDor.Serialization.Converters.Core.ParameterConverter;

namespace ObmeDor.Serialization.Converters.Tests
{
    // A model parameter saved to the serialization model and loaded back keeps its id, name and the
    // model's data type (ObmeDor.Core.Relational), through the column data type converter.
    public class ParameterConverterTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Parameter_round_trip_keeps_id_name_and_data_type(bool coreConverter)
        {
            var dataTypes = new ColumnDataTypeConverter();
            // The flag picks the converter under test, so every assertion must hold for both
            // implementations.
            ISerializationConverter<UserParameter, SParameter> converter = coreConverter
                ? new CoreParameterConverter(dataTypes)
                : new ParameterConverter(dataTypes);
            var parameter = new UserParameter(ParameterId.New())
            {
                Name = new ParameterName("Region"),
                DataType = new StringDataType(50),
                Value = "North"
            };

            var saved = converter.ToSerializationModel(parameter);
            var loaded = converter.ToDomainModel(saved);

            // The saved form is checked directly: a string data type of length 50 is stored as a
            // primitive type plus a separate length.
            Assert.Equal(SPrimitiveType.String, saved.DataType.PrimitiveType);
            Assert.Equal(50, saved.DataType.Length);
            Assert.Equal((Guid)parameter.Id, (Guid)loaded.Id);
            Assert.Equal("Region", (string)loaded.Name);
            Assert.Equal(new StringDataType(50), loaded.DataType);
            Assert.Equal("North", loaded.Value);
        }

        [Fact]
        public void Date_time_keeps_its_time_zone()
        {
            var dataTypes = new ColumnDataTypeConverter();

            // This round trip uses only the data type converter, with no parameter around it.
            var loaded = dataTypes.ToDomainModel(dataTypes.ToSerializationModel(new DateTimeDataType("W. Europe Standard Time")));

            Assert.Equal(new DateTimeDataType("W. Europe Standard Time"), loaded);
        }
    }
}
