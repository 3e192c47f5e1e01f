/*
 * Maps a source data type onto a result by testing its runtime type against eleven concrete kinds
 * and calling the one matching function with the typed instance. At most one function runs per
 * call, and the rest are ignored. If nothing matches, the call throws instead of returning a
 * default.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.DataSource.DataTypes;

public static class SourceDataTypeExtensions
{
    public static T Match<T>(
        this ISourceDataType sourceDataType,
        [InstantHandle] Func<StringSourceDataType, T> stringDataType,
        [InstantHandle] Func<DateTimeSourceDataType, T> dateTimeDataType,
        [InstantHandle] Func<DateSourceDataType, T> dateDataType,
        [InstantHandle] Func<BinarySourceDataType, T> binaryDataType,
        [InstantHandle] Func<BooleanSourceDataType, T> booleanDataType,
        [InstantHandle] Func<GuidSourceDataType, T> guidDataType,
        [InstantHandle] Func<FloatSourceDataType, T> floatDataType,
        [InstantHandle] Func<DoubleSourceDataType, T> doubleDataType,
        [InstantHandle] Func<DecimalSourceDataType, T> decimalDataType,
        [InstantHandle] Func<IntegerSourceDataType, T> integerDataType,
        [InstantHandle] Func<LongSourceDataType, T> longDataType)
    {
        // Cases are tested top to bottom, so if one listed type derives from another, the earlier
        // case wins. Supporting a new kind needs both a new parameter and a new case here.
        switch (sourceDataType)
        {
            case StringSourceDataType stringSourceDataType:
                return stringDataType(stringSourceDataType);
            
            case DateTimeSourceDataType dateTimeSourceDataType:
                return dateTimeDataType(dateTimeSourceDataType);
            
            case DateSourceDataType dateSourceDataType:
                return dateDataType(dateSourceDataType);
            
            case BinarySourceDataType binarySourceDataType:
                return binaryDataType(binarySourceDataType);
            
            case BooleanSourceDataType booleanSourceDataType:
                return booleanDataType(booleanSourceDataType);
            
            case GuidSourceDataType guidSourceDataType:
                return guidDataType(guidSourceDataType);
            
            case FloatSourceDataType floatSourceDataType:
                return floatDataType(floatSourceDataType);
            
            case DoubleSourceDataType doubleSourceDataType:
                return doubleDataType(doubleSourceDataType);
            
            case DecimalSourceDataType decimalSourceDataType:
                return decimalDataType(decimalSourceDataType);
            
            case IntegerSourceDataType integerSourceDataType:
                return integerDataType(integerSourceDataType);
            
            case LongSourceDataType longSourceDataType:
                return longDataType(longSourceDataType);
            
            // Reached for null or for any implementation not listed above. Callers get an
            // ArgumentOutOfRangeException naming sourceDataType.
            default:
                throw new ArgumentOutOfRangeException(nameof(sourceDataType));
        }
    }
}
