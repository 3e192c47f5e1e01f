/*
 * Maps each data type to the value used as its default: zero for integers, an empty string or
 * empty byte array for strings and binary, null for dates, date-times, numerics and booleans, and
 * for picklists an empty string or zero depending on their kind.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance]
    public class DataTypeDefaultValueProvider

    {
        /// <summary>
        /// Zero results come back boxed, so callers always get an object and must unbox to use them
        /// as int.
        /// </summary>
        public object? GetDefaultValue(DataType dataType) =>
            dataType.Match(
                integerDataType => default(int),
                stringDataType => string.Empty,
                dateTimeDataType => default(object?),
                numericDataType => default(object?),
                binaryDataType => Array.Empty<byte>(),
                booleanDataType => default(object?),
                dateDataType => default(object?),
                picklistDataType => picklistDataType.MatchKind<object>(() => string.Empty, () => default(int)));
    }
}
