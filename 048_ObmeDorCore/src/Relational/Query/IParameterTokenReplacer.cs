/*
 * Rewrites the parameter tokens in an expression string, asking the provider for each token's
 * replacement text.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Query
{
	public interface ITokenReplacementProvider
	{
		string GetReplacement(ParameterToken token);
	}

	public interface IParameterTokenReplacer
	{
		string ReplaceParameterTokens(string expression, ITokenReplacementProvider replacementProvider);
	}
}
