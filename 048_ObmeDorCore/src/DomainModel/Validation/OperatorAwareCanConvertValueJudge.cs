/*
 * Checks a filter value against a data type, taking the comparison operator into account. Unary
 * operators skip the check, In values are split into items that are checked one by one, and other
 * operators check the whole string through the wrapped judge. The verdict carries success and the
 * value it concerns.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class OperatorAwareCanConvertValueJudge : IOperatorAwareCanConvertValueJudge
    {
        private readonly ICanConvertValueJudge judge;

        public OperatorAwareCanConvertValueJudge(ICanConvertValueJudge judge)
        {
            this.judge = judge;
        }

        public CanConvertVerdict CanConvertValue(string value, DataType dataType, OperatorType operatorType)
        {
            // A unary operator takes no operand value, so the value is accepted without a
            // conversion attempt.
            if (operatorType.IsUnary())
            {
                return new CanConvertVerdict(true, value);
            }

            foreach (var valueToValidate in GetValueExpressions(value, operatorType))
            {
                if (!judge.CanConvertValue(valueToValidate, dataType))
                {
                    // Stops at the first item that fails; for In items "1", "x", "3" the verdict
                    // is (false, "x") and "3" is never checked.
                    return new CanConvertVerdict(false, valueToValidate);
                }
            }

            // On success the verdict carries the original, unsplit value.
            return new CanConvertVerdict(true, value);
        }

        private static IEnumerable<string> GetValueExpressions(string value, OperatorType operatorType)
        {
            if (operatorType != OperatorType.In)
            {
                return value.ToEnumerable();
            }

            var expressions = new InClauseExpressionValueSplitter()
                .SplitExpressionValue(value)
                .ToList();

            return expressions;
        }
    }

    public record CanConvertVerdict(bool CanConvert, string Value);
}
