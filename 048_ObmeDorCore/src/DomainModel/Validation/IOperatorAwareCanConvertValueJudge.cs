/*
 * Like ICanConvertValueJudge, but also takes the filter operator into account and returns a
 * CanConvertVerdict in place of a bool.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IOperatorAwareCanConvertValueJudge
{
    CanConvertVerdict CanConvertValue(
        string value,
        DataType dataType,
        OperatorType operatorType
    );
}
