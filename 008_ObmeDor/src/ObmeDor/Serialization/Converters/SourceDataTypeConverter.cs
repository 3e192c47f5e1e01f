/*
 * Converts source data types to a flat serialization model holding a primitive type tag plus an
 * optional Length and TimeZoneId, and rebuilds the concrete data type from that tag. Only String
 * and Binary carry a length and only DateTime carries a time zone. Every other type is described
 * by its tag alone.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(ISourceDataTypeConverter) })]
public class SourceDataTypeConverter : ReferenceTypeConverter<ISourceDataType, SSourceDataType>, ISourceDataTypeConverter
{
    // Match takes one lambda per data type, passed by position, so this order must follow the
    // order of Match's parameters. Each lambda written with _ ignores its argument because that
    // type adds nothing beyond its tag.
    protected override SSourceDataType ToSerializationModelWhenNotNull(ISourceDataType domainModel) =>
        domainModel.Match(
            stringDataType => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.String, Length = stringDataType.Length },
            dateTimeDataType => new SSourceDataType
            {
                PrimitiveType = SPrimitiveSourceType.DateTime, TimeZoneId = dateTimeDataType.TimeZoneId
            },
            _ => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.Date },
            binaryDataType => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.Binary, Length = binaryDataType.Length },
            _ => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.Boolean },
            _ => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.Guid },
            _ => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.Float },
            _ => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.Double },
            _ => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.Decimal },
            _ => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.Integer },
            _ => new SSourceDataType { PrimitiveType = SPrimitiveSourceType.Long });

    // String and Binary need Length on input: Length!.Value fails when it is absent rather than
    // falling back to a default. An unknown PrimitiveType throws ArgumentOutOfRangeException.
    // TimeZoneId is passed through unchecked, so {DateTime, TimeZoneId = null} still builds a
    // DateTimeSourceDataType.
    protected override ISourceDataType ToDomainModelWhenNotNull(SSourceDataType serializationModel) =>
        serializationModel.PrimitiveType switch
        {
            SPrimitiveSourceType.Boolean => new BooleanSourceDataType(),
            SPrimitiveSourceType.Long => new LongSourceDataType(),
            SPrimitiveSourceType.Decimal => new DecimalSourceDataType(),
            SPrimitiveSourceType.String => new StringSourceDataType(serializationModel.Length!.Value),
            SPrimitiveSourceType.Date => new DateSourceDataType(),
            SPrimitiveSourceType.DateTime => new DateTimeSourceDataType(serializationModel.TimeZoneId),
            SPrimitiveSourceType.Binary => new BinarySourceDataType(serializationModel.Length!.Value),
            SPrimitiveSourceType.Float => new FloatSourceDataType(),
            SPrimitiveSourceType.Double => new DoubleSourceDataType(),
            SPrimitiveSourceType.Integer => new IntegerSourceDataType(),
            SPrimitiveSourceType.Guid => new GuidSourceDataType(),
            _ => throw new ArgumentOutOfRangeException(nameof(serializationModel))
        };
}
