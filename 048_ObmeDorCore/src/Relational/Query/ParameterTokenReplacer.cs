/*
 * Finds parameter tokens written as #Name# or #Name:l# in an expression. It either replaces each
 * token with text from a provider or lists the distinct tokens found. Both paths use the same
 * regex and GetToken.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Parameters;


namespace ObmeDor.Core.Relational.Query;


[SingleInstance(As = new[] { typeof(IParameterTokenReplacer), typeof(IParameterTokenResolver) })]
public class ParameterTokenReplacer : IParameterTokenReplacer, IParameterTokenResolver
{
	#region Types

	private const string NameGroup = "ParameterName";
	private const string ArgumentsGroup = "Arguments";

	// The name is one or more ASCII letters or digits, and the only allowed argument is the single
	// letter l. Text such as #a b# or #x:y# does not match and is left as it is. For example,
	// #Region:l# gives name Region with argument "l", while #Year# gives a null argument.
	private static readonly Regex ParameterTokenRegex = new (@"\#(?<" + NameGroup + @">[a-zA-Z0-9]+)(:(?<" + ArgumentsGroup + @">[l]))?\#");

	#endregion

	#region IParameterTokenReplacer. Implementation

	public string ReplaceParameterTokens(string expression, ITokenReplacementProvider replacementProvider)
	{
		string expressionWithParameters = ParameterTokenRegex.Replace(
				expression,
				match => replacementProvider.GetReplacement(GetToken(match)));
		return expressionWithParameters;
	}
	#endregion

	public IEnumerable<ParameterToken> GetTokens(string expression)
	{
		// Repeated tokens collapse according to ParameterToken equality. They are returned in
		// order of first appearance.
		return ParameterTokenRegex.Matches(expression).Cast<Match>().Select(GetToken).Distinct();
	}

	private static ParameterToken GetToken(Match match)
	{
		Group arguments = match.Groups[ArgumentsGroup];
		return new ParameterToken(new ParameterName(match.Groups[NameGroup].Value), arguments.Success ? arguments.Value : null);
	}
}
