using System;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Resources.SerializationModels;
using Pelvazo.Serialization;
using ResolvedDataType = ObmeDor.Core.Relational.DataType;
using ResolvedStringDataType = ObmeDor.Core.Relational.StringDataType;
using SerializedDataType = ObmeDor.UI.Resources.SerializationModels.DataType;
using SerializedStringDataType = ObmeDor.UI.Resources.SerializationModels.StringDataType;
using ResolvedDateTimeDataType = ObmeDor.Core.Relational.DateTimeDataType;
using SerializedDateTimeDataType = ObmeDor.UI.Resources.SerializationModels.DateTimeDataType;
using ResolvedIntegerDataType = ObmeDor.Core.Relational.IntegerDataType;
using SerializedIntegerDataType = ObmeDor.UI.Resources.SerializationModels.IntegerDataType;
using ResolvedNumericDataType = ObmeDor.Core.Relational.NumericDataType;
using SerializedNumericDataType = ObmeDor.UI.Resources.SerializationModels.NumericDataType;
using ResolvedBinaryDataType = ObmeDor.Core.Relational.BinaryDataType;
using SerializedBinaryDataType = ObmeDor.UI.Resources.SerializationModels.BinaryDataType;
using ResolvedBooleanDataType = ObmeDor.Core.Relational.BooleanDataType;
using SerializedBooleanDataType = ObmeDor.UI.Resources.SerializationModels.BooleanDataType;
using ResolvedDateDataType = ObmeDor.Core.Relational.DateDataType;
using SerializedDateDataType = ObmeDor.UI.Resources.SerializationModels.DateDataType;
using ResolvedPicklistDataType = ObmeDor.Core.Relational.PicklistDataType;
using SerializedPicklistDataType = ObmeDor.UI.Resources.SerializationModels.PicklistDataType;

namespace ObmeDor.UI.Serialization.Converters
{
    static class DataTypeConverter
    {
        public static SerializedDataType ToSerializedDataType(this ResolvedDataType dataType)
        {
            return dataType.Match<SerializedDataType>(
                @int => new SerializedIntegerDataType(),
                str => new SerializedStringDataType(str.Length),
                dateTime => new SerializedDateTimeDataType(dateTime.TimeZoneId),
                numeric => new SerializedNumericDataType(),
                binary => new SerializedBinaryDataType(binary.Length),
                @bool => new SerializedBooleanDataType(),
                date => new SerializedDateDataType(),
                picklist => new SerializedPicklistDataType(
                    picklist.ReferencedTypeKind,
                    picklist.PicklistPipeline.ToSerializedReference<PipelineId>()
                )
            );
        }

        /// <summary>
        /// Only the parameters listed in the switch are restored. A string type saved with Length
        /// 50 comes back as a ResolvedStringDataType with Length 50, while an integer type comes
        /// back as a new parameterless instance.
        /// </summary>
        public static ResolvedDataType ToDomainDataType(this SerializedDataType dataType)
        {
            // Each serialized subclass appears in exactly one arm. A subclass not listed, or a
            // null dataType, which no type pattern matches, falls to the discard arm and throws
            // ArgumentOutOfRangeException.
            return dataType switch
            {
                SerializedBinaryDataType binary => new ResolvedBinaryDataType(binary.Length),
                SerializedBooleanDataType => new ResolvedBooleanDataType(),
                SerializedDateDataType => new ResolvedDateDataType(),
                SerializedDateTimeDataType dateTime => new ResolvedDateTimeDataType(dateTime.TimeZoneId),
                SerializedIntegerDataType => new ResolvedIntegerDataType(),
                SerializedNumericDataType => new ResolvedNumericDataType(),
                SerializedStringDataType str => new ResolvedStringDataType(str.Length),
                SerializedPicklistDataType picklist => new ResolvedPicklistDataType(picklist.Kind,
                    picklist.Pipeline.ToPipelineReferenceState()),
                _ => throw new ArgumentOutOfRangeException(nameof(dataType))
            };
        }
    }
}
