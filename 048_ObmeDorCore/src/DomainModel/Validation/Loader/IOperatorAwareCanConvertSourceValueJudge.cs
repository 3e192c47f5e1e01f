using ObmeDor.DataSource.DataTypes;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    /// <summary>
    /// A variant of <see cref="ICanConvertSourceValueJudge"/> that allows
    /// a operator type to be provided by the consumer chain.
    /// </summary>
    public interface IOperatorAwareCanConvertSourceValueJudge
    {
        /// <inheritdoc cref="ICanConvertSourceValueJudge"/>
        CanConvertSourceValueVerdict CanConvertValue(string value, ISourceDataType dataType, OperatorType operatorType);
    }
}
