/*
 * Expression validator that reports every aggregate function call as a validation message carrying
 * a caller-supplied text.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public class NoAggregatesExpressionValidator : ExpressionValidator
    {
        /// <summary>
        /// The same caller-supplied text is reused for each aggregate found.
        /// </summary>
        private readonly string message;


        public NoAggregatesExpressionValidator(IQueryColumns queryColumns,
                ITableNameProvider tableNameProvider,
                ITableColumnsProvider tableColumnsProvider,
                string message)
            : base(queryColumns, tableNameProvider, tableColumnsProvider)
        {
            this.message = message;
        }

        /// <summary>
        /// The result puts the aggregate's own message first, then the messages from visiting each
        /// argument expression with this same validator, so nested aggregates are reported too. For
        /// SUM(MAX(x)), the SUM message comes first and any message for MAX follows.
        /// </summary>
        public override IReadOnlyList<IValidationMessage> Visit(AggregateFunctionNode aggregateFunctionNode)
        {
            return
                new ValidationMessage(this.message, aggregateFunctionNode.Location)
                    .ToEnumerable()
                    .Concat(aggregateFunctionNode.Expressions
                                .SelectMany(i =>
                                                i.Accept(this)))
                    .ToList();
        }
    }
}
