/*
 * Maps source values to and from a transfer object with one field per value type. Outbound, Match
 * sets the field for the value's kind. Inbound, the fields are tested in a fixed order and the
 * first one set decides the result type.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    using System;
    using Autofac.AttributeExtensions;
    using ObmeDor.DataSource.Filter;
    using SourceValue = Pelvazo.DataSourceProcess.Api.Dto.SourceValue;

    [SingleInstance(As = new[] { typeof(ISourceValueConverter) })]
    public class SourceValueConverter : ISourceValueConverter
    {
        public SourceValue ToSerializationModel(ISourceValue sourceValue)
        {
            // There are eleven lambdas, one per kind, and each builds a new object, so the other
            // typed fields keep their defaults.
            return sourceValue.Match(
                @string => new SourceValue { String = @string.Value },
                dateTime => new SourceValue { DateTime = dateTime.Value },
                boolean => new SourceValue { Boolean = boolean.Value },
                date => new SourceValue { Date = date.Value },
                @double => new SourceValue { Double = @double.Value },
                @float => new SourceValue { Float = @float.Value },
                guid => new SourceValue { Guid = guid.Value },
                bytes => new SourceValue { Bytes = bytes.Value },
                @decimal => new SourceValue { Decimal = @decimal.Value },
                @long => new SourceValue { Long = @long.Value },
                integer => new SourceValue { Integer = integer.Value });
        }

        public ISourceValue FromSerializationModel(SourceValue sourceValueDto)
        {
            // Order matters when more than one field is set. Boolean is tested first and String
            // last, so a transfer object with both Integer 5 and String "5" becomes an
            // IntegerSourceValue of 5. Bytes and String are reference fields tested against null;
            // the rest are nullable and tested with HasValue.
            if (sourceValueDto.Boolean.HasValue)
            {
                return new BooleanSourceValue(sourceValueDto.Boolean.Value);
            }

            if (sourceValueDto.Bytes != null)
            {
                return new BytesSourceValue(sourceValueDto.Bytes);
            }

            if (sourceValueDto.Date.HasValue)
            {
                return new DateSourceValue(sourceValueDto.Date.Value);
            }

            if (sourceValueDto.DateTime.HasValue)
            {
                return new DateTimeSourceValue(sourceValueDto.DateTime.Value);
            }

            if (sourceValueDto.Decimal.HasValue)
            {
                return new DecimalSourceValue(sourceValueDto.Decimal.Value);
            }

            if (sourceValueDto.Double.HasValue)
            {
                return new DoubleSourceValue(sourceValueDto.Double.Value);
            }

            if (sourceValueDto.Float.HasValue)
            {
                return new FloatSourceValue(sourceValueDto.Float.Value);
            }

            if (sourceValueDto.Guid.HasValue)
            {
                return new GuidSourceValue(sourceValueDto.Guid.Value);
            }

            if (sourceValueDto.Integer.HasValue)
            {
                return new IntegerSourceValue(sourceValueDto.Integer.Value);
            }

            if (sourceValueDto.Long.HasValue)
            {
                return new LongSourceValue(sourceValueDto.Long.Value);
            }

            if (sourceValueDto.String != null)
            {
                return new StringSourceValue(sourceValueDto.String);
            }

            // Reached only when all eleven fields are unset.
            throw new NullSourceValueTypeException();
        }
    }
}
