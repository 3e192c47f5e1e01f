/*
 * Sorts data types into those a picklist can use, through an exhaustive Match over eight data type
 * kinds. For enum values only integer and string types reach their handlers; for captions only
 * string types do. Every other kind, picklist types included, calls the unsupported callback,
 * which takes no argument.
 */
using System;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Picklists
{
    public static class SupportedPicklistDataTypeHelper
    {
        public static T MatchSupportedEnumValueTypes<T>(
            this DataType dataType,
            Func<IntegerDataType, T> integerType,
            Func<StringDataType, T> stringType,
            Func<T> unsupportedType)
            => dataType.Match(
                integerDataType => integerType(integerDataType),
                stringDataType => stringType(stringDataType),
                dateTimeDataType => unsupportedType(),
                numericDataType => unsupportedType(),
                binaryDataType => unsupportedType(),
                booleanDataType => unsupportedType(),
                dateDataType => unsupportedType(),
                picklistDataType => unsupportedType());

        /// <summary>
        /// Integer types are accepted as values but not as captions, so an integer type passed here
        /// goes to unsupportedType.
        /// </summary>
        public static T MatchSupportedEnumCaptionTypes<T>(
            this DataType dataType,
            Func<StringDataType, T> stringType,
            Func<T> unsupportedType)
            => dataType.Match(
                integerDataType => unsupportedType(),
                stringDataType => stringType(stringDataType),
                dateTimeDataType => unsupportedType(),
                numericDataType => unsupportedType(),
                binaryDataType => unsupportedType(),
                booleanDataType => unsupportedType(),
                dateDataType => unsupportedType(),
                picklistDataType => unsupportedType());
    }
}
