/*
 * Decides whether two SQL column types can be combined, and into which type. Match dispatches on
 * the concrete subtype. CompatibleDataTypes lists a type itself first and then the wider types it
 * converts to. GetCommonDataTypeIfAny takes the first pair from the two lists whose types match,
 * and widens lengths or drops time zones where needed. GetCommonDataType and IsAssignableTo build
 * on that result, and ToStringDataType sets the string width used when a value widens to text.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.SqlGraph.DataTypes;

public abstract record SqlDataType
{
    /// <summary>
    /// Any subtype other than the seven handled here throws ArgumentOutOfRangeException.
    /// </summary>
    [Pure]
    public T Match<T>(
        [InstantHandle] Func<SqlIntegerDataType, T> integerDataType,
        [InstantHandle] Func<SqlStringDataType, T> stringDataType,
        [InstantHandle] Func<SqlDateTimeDataType, T> dateTimeDataType,
        [InstantHandle] Func<SqlDecimalDataType, T> numericDataType,
        [InstantHandle] Func<SqlBinaryDataType, T> binaryDataType,
        [InstantHandle] Func<SqlBooleanDataType, T> booleanDataType,
        [InstantHandle] Func<SqlDateDataType, T> dateDataType) => this switch
    {
        SqlBinaryDataType bt => binaryDataType(bt),
        SqlBooleanDataType b => booleanDataType(b),
        SqlDateDataType d => dateDataType(d),
        SqlDateTimeDataType d => dateTimeDataType(d),
        SqlIntegerDataType i => integerDataType(i),
        SqlDecimalDataType n => numericDataType(n),
        SqlStringDataType s => stringDataType(s),
        _ => throw new ArgumentOutOfRangeException()
    };

    /// <summary>
    /// Relies on record value equality. Integer to decimal yields a new SqlDecimalDataType equal to
    /// right, so true; string(50) to string(20) yields string(50), so false. Date-time types with
    /// different zones combine to a zone-less type equal to neither, which is why any date-time
    /// pair is admitted separately.
    /// </summary>
    public bool IsAssignableTo(SqlDataType right) => GetCommonDataTypeIfAny(right) == right || (this is SqlDateTimeDataType && right is SqlDateTimeDataType);

    public SqlDataType GetCommonDataType(SqlDataType other) => GetCommonDataTypeIfAny(other) ?? throw new IncompatibleDataTypeConversionException("Can not find a compatible datatype for {0} and {1}".FormatWithSafe(GetType(), other.GetType()));

    public SqlDataType GetCommonDataTypeIfAny(SqlDataType other)
    {
        // Pairs are tried with this type's list in the outer loop, so its own narrowest form wins.
        // Integer against date: no match until string(20) meets string(35), giving string(35).
        var left = CompatibleDataTypes(this);
        var rightCompatible = CompatibleDataTypes(other);
        var maybeTypeMatch = left.SelectMany(left => rightCompatible.Select(right => (left, right)))
            .FirstOrNone(t => t.left.GetType() == t.right.GetType());
        // Same-type pairs not listed below return the left element; when no pair matched, the
        // result is null, which GetCommonDataType turns into the exception.
        return maybeTypeMatch.Select(typeMatch => typeMatch switch
        {
            (SqlStringDataType l, SqlStringDataType r) => new SqlStringDataType(Math.Max(l.Length, r.Length)),
            (SqlDateTimeDataType l, SqlDateTimeDataType r) => new SqlDateTimeDataType(l.TimeZoneId == r.TimeZoneId ? l.TimeZoneId : null),
            (SqlBinaryDataType l, SqlBinaryDataType r) => new SqlBinaryDataType(Math.Max(l.Length, r.Length)),
            { left: { } l } => l
        }).OrNull();
    }

    /// <summary>
    /// Binary lists only itself because ToStringDataType would throw for it.
    /// </summary>
    private static SqlDataType[] CompatibleDataTypes(SqlDataType type)
    {
        return type.Match<SqlDataType[]>(
            integerDataType => [integerDataType, new SqlDecimalDataType(), integerDataType.ToStringDataType()],
            stringDataType => [stringDataType],
            dateTimeDataType => [dateTimeDataType, dateTimeDataType.ToStringDataType()],
            numericDataType => [numericDataType, numericDataType.ToStringDataType()],
            binaryDataType => [binaryDataType],
            booleanDataType => [booleanDataType, new SqlIntegerDataType(), new SqlDecimalDataType(), booleanDataType.ToStringDataType()],
            dateDataType => [dateDataType, new SqlDateTimeDataType(null), dateDataType.ToStringDataType()]
        );
    }

    /// <summary>
    /// Strings pass through unchanged; binary has no string form and throws.
    /// </summary>
    public SqlStringDataType ToStringDataType()
    {
        return Match(
            integerDataType => new SqlStringDataType(20),
            stringDataType => stringDataType,
            dateTimeDataType => new SqlStringDataType(35),
            numericDataType => new SqlStringDataType(35),
            binaryDataType => throw new IncompatibleDataTypeConversionException("Can not convert Binary to String"),
            booleanDataType => new SqlStringDataType(1),
            dateDataType => new SqlStringDataType(35)
        );
    }
}
