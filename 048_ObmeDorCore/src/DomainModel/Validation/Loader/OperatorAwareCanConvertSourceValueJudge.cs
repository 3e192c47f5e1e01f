/*
 * Checks whether a filter value can be converted to a source data type, taking the filter operator
 * into account. Unary operators pass without a check, In values are split into separate
 * expressions, and each piece is checked by the wrapped judge.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.Filter;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

[SingleInstance(As = new[] { typeof(IOperatorAwareCanConvertSourceValueJudge) })]
public class OperatorAwareCanConvertSourceValueJudge : IOperatorAwareCanConvertSourceValueJudge
{
	private readonly ICanConvertSourceValueJudge _judge;
	
	public OperatorAwareCanConvertSourceValueJudge(ICanConvertSourceValueJudge judge)
	{
		_judge = judge;
	}
	
	public CanConvertSourceValueVerdict CanConvertValue(
		string value,
		ISourceDataType dataType,
		OperatorType operatorType)
	{
		// Unary operators are accepted with the value left unchecked.
		if (operatorType.IsUnary())
			return new(true, value);
		
		var valueExpressions = GetValueExpressions(value, operatorType);
		foreach (var valueExpression in valueExpressions)
		{
			// Stops at the first failing expression and returns it, so the verdict names the bad
			// item of an In list rather than the whole list.
			if (!_judge.CanConvertValue(valueExpression, dataType))
				return new(false, valueExpression);
		}
		
		return new(true, value);
	}
	
	private static IEnumerable<string> GetValueExpressions(string value, OperatorType operatorType)
	{
		if (operatorType != OperatorType.In)
			return value.ToEnumerable();
		
		var splitter = new InClauseExpressionValueSplitter();
		var split = splitter.SplitExpressionValue(value);
		return split.ToList();
	}
}
