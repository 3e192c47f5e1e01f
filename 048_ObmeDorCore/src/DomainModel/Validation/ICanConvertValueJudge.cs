/*
 * Decides whether a string value can be converted to the given data type.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation;

public interface ICanConvertValueJudge
{
    bool CanConvertValue(
        string value,
        DataType dataType);
}
