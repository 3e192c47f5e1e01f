/*
 * Converts relational column data types to and from the serialization model SDataType. Going out,
 * the domain type's Match dispatches to one of the Visit overloads, and each overload fills
 * PrimitiveType. String and binary types also carry Length, and date-time types carry TimeZoneId.
 * Coming in, a switch on PrimitiveType rebuilds the matching domain type from the same fields, so
 * only those fields ever travel between the two models.
 */
namespace ObmeDor.Serialization.Converters
{
    using System;
    using Autofac.AttributeExtensions;
    using ObmeDor.SerializationModel;
    using ObmeDor.Core.Relational;

    /// <summary>
    /// Autofac registers this class as one shared instance exposed as IColumnDataTypeConverter, so
    /// it must keep no per-call state.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IColumnDataTypeConverter) })]
    public class ColumnDataTypeConverter : ReferenceTypeConverter<DataType, SDataType>,
        IColumnDataTypeConverter
    {
        protected override SDataType ToSerializationModelWhenNotNull(DataType domainModel)
        {
            // Match takes one handler per data type case. C# resolves each Visit method group to
            // the overload whose parameter type fits that handler. The last case, picklist, has no
            // SDataType form, so it throws.
            return domainModel.Match<SDataType>(Visit, Visit, Visit, Visit, Visit, Visit, Visit,
                picklist => throw new ArgumentOutOfRangeException("domainModel"));
        }

        protected override DataType ToDomainModelWhenNotNull(SDataType serializationModel)
        {
            // Length is read only for String and Binary, and TimeZoneId only for DateTime; for the
            // other kinds those fields are ignored.
            switch (serializationModel.PrimitiveType)
            {
                case SPrimitiveType.Boolean:
                    return new BooleanDataType();

                case SPrimitiveType.Integer:
                    return new IntegerDataType();

                case SPrimitiveType.Numeric:
                    return new NumericDataType();

                case SPrimitiveType.String:
                    return new StringDataType(serializationModel.Length);

                case SPrimitiveType.Date:
                    return new DateDataType();

                case SPrimitiveType.DateTime:
                    return new DateTimeDataType(serializationModel.TimeZoneId);

                case SPrimitiveType.Binary:
                    return new BinaryDataType(serializationModel.Length);

                // Any PrimitiveType value not listed, such as an undefined enum number read from
                // input, throws rather than falling back to a guessed type.
                default:
                    throw new ArgumentOutOfRangeException("serializationModel");
            }
        }

        // Kinds with no extra settings set only PrimitiveType, so Length and TimeZoneId keep their
        // default values.
        public SDataType Visit(IntegerDataType dataType)
        {
            return new SDataType { PrimitiveType = SPrimitiveType.Integer };
        }

        public SDataType Visit(StringDataType dataType)
        {
            return new SDataType
            {
                PrimitiveType = SPrimitiveType.String,
                Length = dataType.Length
            };
        }

        public SDataType Visit(DateTimeDataType dataType)
        {
            return new SDataType
            {
                PrimitiveType = SPrimitiveType.DateTime,
                TimeZoneId = dataType.TimeZoneId
            };
        }

        public SDataType Visit(NumericDataType dataType)
        {
            return new SDataType { PrimitiveType = SPrimitiveType.Numeric };
        }

        public SDataType Visit(BinaryDataType dataType)
        {
            return new SDataType
            {
                PrimitiveType = SPrimitiveType.Binary,
                Length = dataType.Length
            };
        }

        public SDataType Visit(BooleanDataType dataType)
        {
            return new SDataType { PrimitiveType = SPrimitiveType.Boolean };
        }

        public SDataType Visit(DateDataType dataType)
        {
            return new SDataType { PrimitiveType = SPrimitiveType.Date };
        }
    }
}
