/*
 * Wraps a stored expression setting so that callers see its tokens as live pipeline references and
 * can write them back. Tokens are rebuilt through the factory on each enumeration. SetExpression
 * replaces both the text and the token list on the stored state.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	public class HydratedCalculationTemplateExpressionSetting: IHydratedCalculationTemplateExpressionSetting
	{
		private CalculationTemplateExpressionSetting state;
		private IPipelineReferenceFactory pipelineReferenceFactory;

		public HydratedCalculationTemplateExpressionSetting(CalculationTemplateExpressionSetting state, IPipelineReferenceFactory pipelineReferenceFactory)
		{
			this.state = state;
			this.pipelineReferenceFactory = pipelineReferenceFactory;
		}

		public string Key
		{
			get { return state.Key; }
		}

		public string Expression
		{
			get { return state.Expression; }
		}

		public IEnumerable<IPipelineReference> Tokens
		{
			get { return state.Tokens.Select(pipelineReferenceFactory.CreatePipelineReference); }
		}

		public void SetExpression(string expression, IEnumerable<IPipelineReference> tokens)
		{
			state.Expression = expression;
			// Each reference's State is collected into a new list, so later changes to the passed
			// sequence don't reach the stored tokens.
			state.Tokens = tokens.Select(r => r.State).ToList();
		}
	}
}
