/*
 * Builds the validation rules for a relationship clause whose local (foreign key) side is empty,
 * picking a rule list by the kind of the remote (primary key) expression. CreateRules returns an
 * empty sequence when the remote side is also null; otherwise Match hands the expression to one of
 * three iterator methods, for a column, a literal or a parameter. Each method yields its rules
 * lazily, so no rule object is built until the caller enumerates the result.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

public class BlankLocalExpressionRemoteClauseExpressionRuleFactory
{
    #region Public Methods

    public IEnumerable<IValidationRule> CreateRules(
        ValidationContext validationContext,
        IFlexibleRelationshipPrimaryKeyClauseExpression? remoteExpression,
        IColumnReferenceResolver columnResolver,
        IParameterResolver parameterResolver)
    {
        // An empty sequence rather than null keeps callers such as
        // FlexibleRelationshipClauseRuleSet free to enumerate or flatten the result without
        // checks.
        if (remoteExpression == null) return Enumerable.Empty<IValidationRule>();

        return remoteExpression.Match(
            column => ValidateColumnClauseExpression(validationContext, column, columnResolver),
            literal => ValidateLiteralClauseExpression(validationContext, literal),
            parameter => ValidateParameterClauseExpression(validationContext, parameter, parameterResolver));
    }

    #endregion

    #region Private Methods

    private static IEnumerable<IValidationRule> ValidateColumnClauseExpression(
        IValidationContext validationContext,
        FlexibleRelationshipPrimaryKeyColumnClauseExpression expression,
        IColumnReferenceResolver columnResolver)
    {
        // Column lookups use the resolver's PrimaryKeySchema because this operand sits on the
        // remote, primary key side of the clause.
        yield return new ColumnClauseExpressionHasColumnValidationRule(validationContext, expression.Column);
        yield return new ColumnClauseExpressionExistsValidationRule(validationContext, expression.Column, columnResolver.PrimaryKeySchema);
        yield return new ColumnDataTypeCompatibleWithOperatorValidationRule(validationContext, expression.Column, columnResolver.PrimaryKeySchema);
        yield return new SingleOperandHasUnaryOperatorClauseExpressionValidationRule(validationContext);
    }

    private static IEnumerable<IValidationRule> ValidateLiteralClauseExpression(
        IValidationContext validationContext,
        FlexibleRelationshipPrimaryKeyLiteralClauseExpression expression)
    {
        yield return new LiteralClauseExpressionExistsValidationRule(validationContext, expression);
        // Shared by the literal and parameter cases: that rule returns null for a binary operator
        // and false for a unary one, so a lone literal or parameter with a unary operator is
        // reported as an error.
        yield return new SingleOperandIsAColumnClauseExpressionValidationRule(validationContext);
        yield return new SingleOperandHasUnaryOperatorClauseExpressionValidationRule(validationContext);
    }

    private static IEnumerable<IValidationRule> ValidateParameterClauseExpression(
        IValidationContext validationContext,
        FlexibleRelationshipPrimaryKeyParameterClauseExpression expression,
        IParameterResolver parameterResolver)
    {
        // Only the parameter case needs the parameter resolver, to look up whether the referenced
        // parameter exists.
        yield return new ParameterClauseExpressionExistsValidationRule(validationContext, expression, parameterResolver);
        yield return new SingleOperandIsAColumnClauseExpressionValidationRule(validationContext);
        yield return new SingleOperandHasUnaryOperatorClauseExpressionValidationRule(validationContext);
    }

    #endregion
}
