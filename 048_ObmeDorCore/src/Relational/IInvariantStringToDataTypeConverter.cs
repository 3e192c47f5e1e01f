/*
 * Converts an invariant string into a value of the given DataType.
 */
namespace ObmeDor.Core.Relational
{
    public interface IInvariantStringToDataTypeConverter
    {
        object ConvertValue(DataType dataType, string invariantValue);
    }
}
