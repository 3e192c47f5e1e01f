/*
 * Turns query text that contains parameter tokens into a format-string template plus an ordered
 * list of typed arguments. The parameter token replacer walks the query and asks
 * TokenReplacementProvider for each token's replacement. The provider records each distinct token
 * in OrderedTokens in first-seen order and returns a {n} placeholder, so that order is also the
 * argument order. Each recorded token is then matched to its parameter by name and converted, as a
 * single value or a list of values, into source values of the parameter's mapped data type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Relational.Query;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.DataSource.Filter;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon;
using Pelvazo.Text;

namespace ObmeDor.UI.Loader
{
    [SingleInstance(As = new [] { typeof(ISourceQueryParameterTokenizer)})]
    public class SourceQueryParameterTokenizer : ISourceQueryParameterTokenizer
    {
        private readonly IInClauseExpressionValueSplitter expressionValueSplitter;
        private readonly ISourceDataTypeConverter sourceDataTypeConverter;
        private readonly IInvariantStringToSourceDataTypeConverter converter;
        private readonly IParameterTokenReplacer parameterTokenReplacer;

        public SourceQueryParameterTokenizer(IInClauseExpressionValueSplitter expressionValueSplitter, ISourceDataTypeConverter sourceDataTypeConverter, IInvariantStringToSourceDataTypeConverter converter, IParameterTokenReplacer parameterTokenReplacer)
        {
            this.expressionValueSplitter = expressionValueSplitter;
            this.sourceDataTypeConverter = sourceDataTypeConverter;
            this.converter = converter;
            this.parameterTokenReplacer = parameterTokenReplacer;
        }

        public TokenizedQuery GetTokenizedQuery(string query, IReadOnlyList<Core.DomainModel.Parameters.IParameter> parameters)
        {
            // Escaping runs before the placeholders are inserted, so it sees only the raw query
            // text and leaves the later {n} markers untouched.
            var formattableQuery = query.EscapeForStringFormat();
            
            var orderedTokens = new OrderedTokens();

            var tokenReplacementProvider = new TokenReplacementProvider(orderedTokens);
            
            formattableQuery = parameterTokenReplacer.ReplaceParameterTokens(formattableQuery, tokenReplacementProvider);

            // Argument n fills placeholder {n} because orderedTokens keeps insertion order. Single
            // throws when no parameter, or more than one, has the token's name. For example,
            // tokens a, b, a give {0}, {1}, {0} and two arguments.
            var arguments = orderedTokens.Select(token => CreateQueryArgument(parameters.Single(p => p.Name == token.Name), token.FormatSpecifier)).ToList();

            return new TokenizedQuery(formattableQuery, arguments);
        }

        private IQueryArgument CreateQueryArgument(Core.DomainModel.Parameters.IParameter parameter, string formatSpecifier)
        {
            // The data type is mapped once per parameter and shared by every value converted from
            // it.
            var sourceDataType = sourceDataTypeConverter.ToSourceDataType(parameter.DataType);
            
            return parameter
                .Match(
                    system => SystemQueryArgument(system, formatSpecifier, sourceDataType),
                    user => UserQueryArgument(user, formatSpecifier, sourceDataType)
                );
        }

        public IQueryArgument UserQueryArgument(Core.DomainModel.Parameters.UserParameter parameter, string formatSpecifier, ISourceDataType sourceDataType)
        {
            // A user parameter counts as a list only when its value splits into more than one
            // piece. A value that splits into one piece or none becomes a scalar built from the
            // unsplit value.
            if (SplitValue(parameter).CountGreaterThan(1))
            {
                var compositeQueryArgument = ToListArgument(parameter, formatSpecifier, sourceDataType);

                return compositeQueryArgument;
            }

            return ToScalarArgument(parameter, formatSpecifier, sourceDataType);
        }

        public IQueryArgument SystemQueryArgument(Core.DomainModel.Parameters.SystemParameter parameter, string formatSpecifier, ISourceDataType sourceDataType)
        {
            // System parameters rely on their IsList flag rather than on how their value splits.
            if (parameter.IsList)
            {
                var compositeQueryArgument = ToListArgument(parameter, formatSpecifier, sourceDataType);

                return compositeQueryArgument;
            }

            return ToScalarArgument(parameter, formatSpecifier, sourceDataType);
        }

        private CompositeQueryArgument ToListArgument(Core.DomainModel.Parameters.IParameter parameter, string formatSpecifier, ISourceDataType sourceDataType)
        {
            // Each split piece is converted on its own with the same data type, and all pieces
            // share one format specifier.
            return new CompositeQueryArgument(SplitValue(parameter).Select(v => ConvertValue(v, sourceDataType)), formatSpecifier);
        }

        private IQueryArgument ToScalarArgument(Core.DomainModel.Parameters.IParameter parameter, string formatSpecifier, ISourceDataType sourceDataType)
        {
            var argument = new QueryArgument(ConvertValue(parameter.Value, sourceDataType), formatSpecifier);
            return argument;
        }

        private IEnumerable<string> SplitValue(Core.DomainModel.Parameters.IParameter parameter)
        {
            return expressionValueSplitter.SplitExpressionValue(parameter.Value);
        }

        private ISourceValue ConvertValue(string value, ISourceDataType sourceDataType)
        {
            return converter.ConvertValue(sourceDataType, value);
        }

        private class TokenReplacementProvider : ITokenReplacementProvider
        {
            private readonly OrderedTokens tokens;

            public TokenReplacementProvider(OrderedTokens tokens)
            {
                this.tokens = tokens;
            }

            /// <summary>
            /// A repeated token is stored once and reuses its index, so every occurrence maps to
            /// one argument; equality here is whatever ParameterToken defines. The doubled braces
            /// produce a literal {n}.
            /// </summary>
            public string GetReplacement(ParameterToken token)
            {
                if (!tokens.Contains(token))
                {
                    tokens.Add(token);
                }
                
                return $"{{{tokens.IndexOf(token)}}}";
            }
        }
        
        // An insertion-ordered collection that uses each token as its own key.
        private class OrderedTokens : KeyedCollection<ParameterToken, ParameterToken>
        {
            protected override ParameterToken GetKeyForItem(ParameterToken item)
            {
                return item;
            }
        }
    }
}
