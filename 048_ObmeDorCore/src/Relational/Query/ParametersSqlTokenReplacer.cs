/*
 * Replaces parameter tokens in SQL text with SQL literals of the parameters' values. Each call
 * builds a fresh TokenReplacementProvider around the caller's SQL generator. The provider resolves
 * each token's name, fetches the parameter's values, and renders them as literals of the
 * parameter's SQL data type. A token whose name does not resolve is written back as its template
 * string.
 */
using System;
using System.Linq;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.SqlGraph;
using Pelvazo.Text;


namespace ObmeDor.Core.Relational.Query;


public class ParametersSqlTokenReplacer : ISqlTokenReplacer
{
	#region Types

	private class TokenReplacementProvider : ITokenReplacementProvider
	{
		private IParameterResolver _parameterResolver;
		private IQuerySqlGenerator _sqlGenerator;
		private IParameterListValueProvider _parameterListValueProvider;

		public TokenReplacementProvider(IParameterResolver parameterResolver, IQuerySqlGenerator sqlGenerator, IParameterListValueProvider parameterValueProvider)
		{
			_parameterResolver = parameterResolver;
			_sqlGenerator = sqlGenerator;
			_parameterListValueProvider = parameterValueProvider;
		}

		#region ITokenReplacementProvider. Implementation

		public string GetReplacement(ParameterToken token)
		{
			// When the name resolves to no parameter, Or supplies the token's own template text,
			// so the token stays in the statement.
			return _parameterResolver.Resolve(token.Name).Select(ToSql).Or(() => token.ToTemplateString());
		}

		#endregion

		private string ToSql(IParameter parameter)
		{
			var values = _parameterListValueProvider.GetValues(parameter).ToList();
			// With zero or one value the value is returned as a typed literal; Single throws when the
			// list is empty.
			if(!values.CountGreaterThan(1))
				return _sqlGenerator.GenerateSql(new QLiteral(parameter.DataType.ToSqlDataType(), values.Single()));

			// With several values, each one becomes its own typed literal and the results are
			// joined with ", ". For example, three values give three literals separated by commas.
			return values.Select(v => _sqlGenerator.GenerateSql(new QLiteral(parameter.DataType.ToSqlDataType(), v))).Join(", ");
		}
	}

	#endregion

	private IParameterResolver _parameterResolver;
	private IParameterTokenReplacer _parameterTokenReplacer;
	private IParameterListValueProvider _parameterValueProvider;

	public ParametersSqlTokenReplacer(IParameterResolver parameterResolver, IParameterTokenReplacer parameterTokenReplacer, IParameterListValueProvider parameterValueProvider)
	{
		_parameterResolver = parameterResolver;
		_parameterTokenReplacer = parameterTokenReplacer;
		_parameterValueProvider = parameterValueProvider;
	}

	#region ISqlTokenReplacer. Implementation

	/// <summary>
	/// The whole statement goes to the token replacer in one pass. The provider is built here so
	/// that it uses this call's SQL generator.
	/// </summary>
	public string ReplaceTokensWithExpression(string statement, IQuerySqlGenerator sqlGenerator, INamedTableIdResolver tableIdResolver)
	{
		return _parameterTokenReplacer.ReplaceParameterTokens(
			statement,
			new TokenReplacementProvider(_parameterResolver, sqlGenerator, _parameterValueProvider));
	}
	#endregion Implementation
}
