/*
 * Builds the statement's display text by passing each referenced pipeline's name, formatted
 * through a localized token pattern, to FormatWith in list order; with no references the statement
 * is returned untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Text;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public static class SqlExpressionSerialization
{
	public static String Serialize(String statement, IReadOnlyList<IPipelineReferenceState> tokens)
	{
		if(!tokens.Any())
			return statement;

		return statement.FormatWith(tokens.Select(PresentableToken).ToArray());
	}

	private static String PresentableToken(IPipelineReferenceState pipeline)
	{
		return ParametersText_NonLocal.PipelineTokenFormat.FormatWith(pipeline.Name);
	}
}
