/*
 * Decides whether two filter operand data types may be compared, registered as one shared instance
 * behind ICompatibleDataTypesForFilterJudge. Each of the eight lambdas handles one case of
 * dataType, in the order DataType.Match lists its cases.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

[SingleInstance(As = new[] { typeof(ICompatibleDataTypesForFilterJudge) })]
public class CompatibleDataTypesForFilterJudge : ICompatibleDataTypesForFilterJudge
{
    // Only the runtime kind of other is checked, never length or precision. Two branches accept
    // only date and datetime, one accepts only binary, and the rest accept the integer, boolean,
    // numeric, string and picklist kinds.
    public bool AreCompatible(DataType dataType, DataType other) =>
        dataType.Match(
            _ => other is IntegerDataType or BooleanDataType or NumericDataType or StringDataType or PicklistDataType,
            _ => other is StringDataType or IntegerDataType or BooleanDataType or NumericDataType or PicklistDataType,
            _ => other is DateTimeDataType or DateDataType,
            _ => other is IntegerDataType or NumericDataType or StringDataType or BooleanDataType or PicklistDataType,
            _ => other is BinaryDataType,
            _ => other is BooleanDataType or IntegerDataType or StringDataType or NumericDataType or PicklistDataType,
            _ => other is DateTimeDataType or DateDataType,
            _ => other is IntegerDataType or BooleanDataType or NumericDataType or StringDataType or PicklistDataType);
}
