/*
 * Maps between the domain ISourceDataType family and the process API DataType DTO in both
 * directions. Going out, Match calls the lambda for the concrete kind. Each lambda sets TypeName,
 * and only String and Binary carry a Length while only DateTime carries a TimeZoneId. Coming back,
 * a switch on TypeName rebuilds the matching domain type from those same fields. For example, a
 * string type of length 50 becomes DataType{String, Length 50} and then a StringSourceDataType of
 * length 50 again.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.DataTypes;
using DataTypeName = Pelvazo.DataSourceProcess.Api.Dto.DataTypeName;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    [SingleInstance(As = new[] { typeof(IDataTypeConverter)})]
    public class DataTypeConverter : IDataTypeConverter
    {
        public DataType ToSerializationModel(ISourceDataType domainDataType)
        {
            // Each lambda fills only the fields its kind uses and leaves the rest of the DTO at
            // default values.
            return domainDataType.Match(
                stringDataType => new DataType
                {
                    TypeName = DataTypeName.String,
                    Length = stringDataType.Length
                },
                dateTimeDataType => new DataType
                {
                    TypeName = DataTypeName.DateTime,
                    TimeZoneId = dateTimeDataType.TimeZoneId,
                },
                dateDataType => new DataType
                {
                    TypeName = DataTypeName.Date,
                },
                binaryDataType => new DataType
                {
                    TypeName = DataTypeName.Binary,
                    Length = binaryDataType.Length
                },
                boolDataType => new DataType
                {
                    TypeName = DataTypeName.Boolean,
                },
                guidDataType => new DataType
                {
                    TypeName = DataTypeName.Guid,
                },
                floatDataType => new DataType
                {
                    TypeName = DataTypeName.Float,
                },
                doubleDataType => new DataType
                {
                    TypeName = DataTypeName.Double,
                },
                decimalDataType => new DataType
                {
                    TypeName = DataTypeName.Decimal,
                },
                integerDataType => new DataType
                {
                    TypeName = DataTypeName.Integer,
                },
                longDataType => new DataType
                {
                    TypeName = DataTypeName.Long,
                });
        }

        public ISourceDataType FromSerializationModel(DataType dataType)
        {
            switch (dataType.TypeName)
            {
                // Binary and String read Length.Value, so a DTO of either kind must have Length
                // set. A null Length makes .Value throw InvalidOperationException.
                case DataTypeName.Binary:
                    return new BinarySourceDataType(dataType.Length.Value);
                case DataTypeName.Boolean:
                    return new BooleanSourceDataType();
                case DataTypeName.Date:
                    return new DateSourceDataType();
                case DataTypeName.DateTime:
                    // TimeZoneId is passed through as received, null included.
                    return new DateTimeSourceDataType(dataType.TimeZoneId);
                case DataTypeName.Long:
                    return new LongSourceDataType();
                case DataTypeName.Decimal:
                    return new DecimalSourceDataType();
                case DataTypeName.String:
                    return new StringSourceDataType(dataType.Length.Value);
                case DataTypeName.Float:
                    return new FloatSourceDataType();
                case DataTypeName.Double:
                    return new DoubleSourceDataType();
                case DataTypeName.Integer:
                    return new IntegerSourceDataType();
                case DataTypeName.Guid:
                    return new GuidSourceDataType();
                default:
                    // A TypeName outside these eleven kinds throws NotImplementedException.
                    throw new NotImplementedException();
            }
        }
    }
}
