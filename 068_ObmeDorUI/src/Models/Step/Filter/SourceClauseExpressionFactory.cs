/*
 * Builds a blank loader clause expression for a source filter. Column and literal kinds both start
 * from an empty string, and a parameter kind starts from an empty ParameterName.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.UI.Models.Step.Filter
{
    public class SourceClauseExpressionFactory
    {
        public ILoaderClauseExpression CreateClauseExpression(ClauseExpressionType type)
        {
            // Empty yields null, and any other unlisted value throws NotImplementedException.
            return type switch
            {
                ClauseExpressionType.Column => new ColumnLoaderClauseExpression(string.Empty),
                ClauseExpressionType.Literal => new LiteralLoaderClauseExpression(string.Empty),
                ClauseExpressionType.Parameter => new ParameterLoaderClauseExpression(new ParameterName(string.Empty)),
                ClauseExpressionType.Empty => null,
                _ => throw new NotImplementedException(),
            };
        }    
    }
}
