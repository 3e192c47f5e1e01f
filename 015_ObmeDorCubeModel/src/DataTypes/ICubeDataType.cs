/*
 * Provides marker classes for column types, two of which carry a length, plus an extension that
 * turns a type into a value of the caller's choice by dispatching on its class.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.CubeModel.DataTypes;

/// <summary>
/// Data type of a cube column: one of the seven classes below.
/// </summary>
public interface ICubeDataType
{
}

public class IntegerCubeDataType : ICubeDataType
{
}

public class StringCubeDataType : ICubeDataType
{
    /// <summary>
    /// Length is stored as given; zero or negative values are not rejected.
    /// </summary>
    public StringCubeDataType(int length)
    {
        Length = length;
    }

    public int Length { get; }
}

public class DateTimeCubeDataType : ICubeDataType
{
}

public class NumericCubeDataType : ICubeDataType
{
}

public class BinaryCubeDataType : ICubeDataType
{
    public BinaryCubeDataType(int length)
    {
        Length = length;
    }

    public int Length { get; }
}

public class BooleanCubeDataType : ICubeDataType
{
}

public class DateCubeDataType : ICubeDataType
{
}

/// <summary>
/// Match tests the seven classes in turn and calls the handler for the first class the value is an
/// instance of; e.g. new StringCubeDataType(50) reaches stringDataType with Length 50. Any other
/// implementation, and a null data type, falls to the last arm and throws
/// ArgumentOutOfRangeException.
/// </summary>
public static class CubeDataTypeExtensions
{
    /// <summary>
    /// Runs exactly one handler, chosen by the data type's runtime type.
    /// </summary>
    public static T Match<T>(this ICubeDataType dataType,
        [InstantHandle] Func<IntegerCubeDataType, T> integerDataType,
        [InstantHandle] Func<StringCubeDataType, T> stringDataType,
        [InstantHandle] Func<DateTimeCubeDataType, T> dateTimeDataType,
        [InstantHandle] Func<NumericCubeDataType, T> numericDataType,
        [InstantHandle] Func<BinaryCubeDataType, T> binaryDataType,
        [InstantHandle] Func<BooleanCubeDataType, T> booleanDataType,
        [InstantHandle] Func<DateCubeDataType, T> dateDataType) => dataType switch
    {
        IntegerCubeDataType i => integerDataType(i),
        StringCubeDataType s => stringDataType(s),
        DateTimeCubeDataType dt => dateTimeDataType(dt),
        NumericCubeDataType n => numericDataType(n),
        BinaryCubeDataType b => binaryDataType(b),
        BooleanCubeDataType b => booleanDataType(b),
        DateCubeDataType d => dateDataType(d),
        _ => throw new ArgumentOutOfRangeException(nameof(dataType))
    };
}
