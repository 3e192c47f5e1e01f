/*
 * Extracts the parameter tokens found in an expression string.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational.Query
{
	public interface IParameterTokenResolver
	{
		IEnumerable<ParameterToken> GetTokens(string expression);
	}
}
