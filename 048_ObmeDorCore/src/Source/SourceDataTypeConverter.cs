using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.Source;

/// <summary>
/// The way back from a modeller data type to a source data type (written from SourceSchemaMerger,
/// which widens two source columns to their common modeller type and converts it back): each kind to
/// the widest source type <see cref="DataTypeExtensions.ToModellerDataType"/> maps onto it (integers as
/// long, numerics as decimal, as the warehouse stores them); a picklist as its kind.
/// </summary>
[SingleInstance(As = [typeof(ISourceDataTypeConverter)])]
public class SourceDataTypeConverter : ISourceDataTypeConverter
{
    public ISourceDataType ToSourceDataType(DataType dataType) => dataType.Match<ISourceDataType>(
        integerDataType => new LongSourceDataType(),
        stringDataType => new StringSourceDataType(stringDataType.Length),
        dateTimeDataType => new DateTimeSourceDataType(dateTimeDataType.TimeZoneId),
        numericDataType => new DecimalSourceDataType(),
        binaryDataType => new BinarySourceDataType(binaryDataType.Length),
        booleanDataType => new BooleanSourceDataType(),
        dateDataType => new DateSourceDataType(),
        picklistDataType => picklistDataType.MatchKind<ISourceDataType>(() => StringSourceDataType.Default, () => new LongSourceDataType()));
}
