/*
 * Converts a stored tree of relationship clauses into a summary tree. A group becomes a group
 * summary holding its summarized children and its logical operator as text. A clause becomes a
 * clause summary holding its foreign key expression, its Not flag and operator as text, and its
 * primary key expression. Each expression is matched on its kind. A column becomes its column id
 * value and a literal becomes its value. A parameter is looked up by name and summarized, or
 * replaced by a placeholder when the name is not found.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public class RelationshipClauseSettingSummaryProvider
    {
        private ParameterSettingSummaryProvider _parameterSettingSummaryProvider;
        private IParameterResolver _parameterResolver;

        public RelationshipClauseSettingSummaryProvider(
            ParameterSettingSummaryProvider parameterSettingSummaryProvider,
            IParameterResolver parameterResolver)
        {
            _parameterSettingSummaryProvider = parameterSettingSummaryProvider;
            _parameterResolver = parameterResolver;
        }

        /// <summary>
        /// The root can be a single clause or a group, so Match sends it to the matching method,
        /// which avoids a type check here.
        /// </summary>
        public IClauseNodeSettingSummary SummarizeSettings(
            IClauseGroupState<IRelationshipClauseState> settings)
        {
            return settings.Match(
                clause => SummarizeClause(clause),
                group => SummarizeGroup(group));
        }

        private IClauseNodeSettingSummary SummarizeClause(
            IRelationshipClauseState clause)
        {
            // The null-conditional stops a clause with no foreign key expression from throwing.
            // The summary then simply holds null for that side.
            IClauseExpressionSettingSummary foreingKeyExpression = clause.ForeignKeyExpression
                ?.Match(
                    column => Summarize(column),
                    literal => Summarize(literal),
                    parameter => Summarize(parameter));

            // A bool formats as "True" or "False", and the operator enum formats as its member
            // name. Both are stored as text.
            var not = clause.Not.ToString();

            var operator_ = clause.Operator.ToString();

            // The same null handling as the foreign key side applies here, but Match runs on the
            // stored primary key state, not on a hydrated expression.
            IClauseExpressionSettingSummary primaryKeyExpression =  clause.PrimaryKeyExpressionState
                ?.Match(
                    column => Summarize(column),
                    literal => Summarize(literal),
                    parameter => Summarize(parameter));
            
            return new RelationshipClauseSettingSummary(
                foreingKeyExpression,
                not,
                operator_,
                primaryKeyExpression);
        }

        /// <summary>
        /// Recursion goes as deep as groups are nested. ToList keeps the children in their stored
        /// order. For example, a group holding one clause and one inner group becomes a summary
        /// with two children, and the second child has its own summarized children.
        /// </summary>
        private IClauseNodeSettingSummary SummarizeGroup(
            IClauseGroupState<IRelationshipClauseState> clauseGroup)
        {
            var children = clauseGroup.Children.Select(
                    c => c.Match(
                        clause => SummarizeClause(clause),
                        group => SummarizeGroup(group)))
                .ToList();
            var logicalOperator = clauseGroup.LogicalOperator.ToString();
            return new ClauseGroupSettingSummary(children, logicalOperator);
        }

        /// <summary>
        /// If the column has no id, the ?. yields null and the summary gets a null column id
        /// instead of throwing.
        /// </summary>
        private static IClauseExpressionSettingSummary Summarize(
            FlexibleRelationshipForeignKeyColumnClauseExpression expression)
        => new ColumnClauseExpressionSettingSummary(expression.Column.ColumnId?.Value);

        private static IClauseExpressionSettingSummary Summarize(
            FlexibleRelationshipForeignKeyLiteralClauseExpression expression)
        => new LiteralClauseExpressionSettingSummary(expression.Value);

        /// <summary>
        /// A name the resolver finds gives that parameter's full summary. Otherwise Or supplies a
        /// placeholder with the name and a null value. For example, an undefined parameter "Region"
        /// becomes ("Region", null).
        /// </summary>
        private IClauseExpressionSettingSummary Summarize(
          FlexibleRelationshipForeignKeyParameterClauseExpression expression)
          => _parameterResolver
            .Resolve(expression.Name)
            .Select(p => new ParameterClauseExpressionSettingSummary(
                _parameterSettingSummaryProvider.SummarizeSettings(p)))
            .Or(() => new ParameterClauseExpressionSettingSummary(
                new ParameterSettingSummary((string)expression.Name, UnknownParameterValue)));

        private static IClauseExpressionSettingSummary Summarize(
            FlexibleRelationshipPrimaryKeyColumnClauseExpressionState expression)
            => new ColumnClauseExpressionSettingSummary(expression.Column.ColumnId?.Value);

        private static IClauseExpressionSettingSummary Summarize(
            FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState expression)
            => new LiteralClauseExpressionSettingSummary(expression.Value);

        /// <summary>
        /// Same lookup and fallback as the foreign key parameter, applied to the primary key side.
        /// </summary>
        private IClauseExpressionSettingSummary Summarize(
          FlexibleRelationshipPrimaryKeyParameterClauseExpressionState expression)
          => _parameterResolver
            .Resolve(expression.Name)
            .Select(p => new ParameterClauseExpressionSettingSummary(
                _parameterSettingSummaryProvider.SummarizeSettings(p)))
            .Or(() => new ParameterClauseExpressionSettingSummary(
                new ParameterSettingSummary((string)expression.Name, UnknownParameterValue)));

        /// <summary>
        /// The value used in the placeholder summary for a parameter the resolver could not find.
        /// </summary>
        private static string UnknownParameterValue => null;
    }
}
