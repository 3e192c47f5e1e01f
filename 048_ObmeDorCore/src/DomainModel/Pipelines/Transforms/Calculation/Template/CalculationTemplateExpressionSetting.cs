/*
 * Stores an expression setting's raw state: the expression text and the pipeline reference states
 * used as its tokens. The hydrated wrapper turns these states into live references.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	public class CalculationTemplateExpressionSetting: ICalculationTemplateSetting
	{
		public CalculationTemplateExpressionSetting(string key, string expression, IReadOnlyList<IPipelineReferenceState> tokens)
		{
			Key = key;
			Expression = expression;
			Tokens = tokens;
		}

		public string Key { get; }

		public string Expression { get; set; }

		public IReadOnlyList<IPipelineReferenceState> Tokens { get; set; }
	}
}
