/*
 * Builds the validation rules for one relationship clause. GetRules first copies the clause into
 * the validation context so that operator rules can read it from
 * ValidationContext.RelationshipClause, then yields a rule requiring at least one expression, then
 * the rules of one of four factories. The factory is chosen by the kind of the clause's local
 * (foreign key) expression, and each factory also receives the remote (primary key) expression and
 * the resolvers. Everything is yielded lazily, so factories run only as the caller iterates.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

public class FlexibleRelationshipClauseRuleSet
{
    #region Constructors

    /// <summary>
    /// The four factories are supplied by the caller and kept for the life of this instance.
    /// </summary>
    public FlexibleRelationshipClauseRuleSet(
        BlankLocalExpressionRemoteClauseExpressionRuleFactory blankLocalExpressionRemoteClauseExpressionRuleFactory,
        ColumnLocalExpressionRemoteClauseExpressionRuleFactory columnLocalExpressionRemoteClauseExpressionRuleFactory,
        LiteralLocalExpressionRemoteClauseExpressionRuleFactory literalLocalExpressionRemoteClauseExpressionRuleFactory,
        ParameterLocalExpressionRemoteClauseExpressionRuleFactory parameterLocalExpressionRemoteClauseExpressionRuleFactory)
    {
        _blankLocalExpressionRemoteClauseExpressionRuleFactory = blankLocalExpressionRemoteClauseExpressionRuleFactory;
        _columnLocalExpressionRemoteClauseExpressionRuleFactory = columnLocalExpressionRemoteClauseExpressionRuleFactory;
        _literalLocalExpressionRemoteClauseExpressionRuleFactory = literalLocalExpressionRemoteClauseExpressionRuleFactory;
        _parameterLocalExpressionRemoteClauseExpressionRuleFactory = parameterLocalExpressionRemoteClauseExpressionRuleFactory;
    }

    #endregion

    #region Fields

    private readonly BlankLocalExpressionRemoteClauseExpressionRuleFactory _blankLocalExpressionRemoteClauseExpressionRuleFactory;
    private readonly ColumnLocalExpressionRemoteClauseExpressionRuleFactory _columnLocalExpressionRemoteClauseExpressionRuleFactory;
    private readonly LiteralLocalExpressionRemoteClauseExpressionRuleFactory _literalLocalExpressionRemoteClauseExpressionRuleFactory;
    private readonly ParameterLocalExpressionRemoteClauseExpressionRuleFactory _parameterLocalExpressionRemoteClauseExpressionRuleFactory;

    #endregion

    #region Public Methods

    public IEnumerable<IValidationRule> GetRules
        (ValidationContext validationContext, IRelationshipClause clause, IColumnReferenceResolver columnResolver,
        IParameterResolver parameterResolver)
    {
        // The with expression makes a copy, so the caller's context is unchanged; rules such as
        // SingleOperandIsAColumnClauseExpressionValidationRule read the operator from
        // RelationshipClause, so without this copy they would see another clause or none.
        validationContext = validationContext with {RelationshipClause = clause};

        // Yielded before any branching, so every clause gets this rule even when both sides are
        // null and the factories add nothing.
        yield return new RelationshipClauseHasAtLeastOneExpressionValidationRule(validationContext);

        foreach (IValidationRule rule in ClauseRules(validationContext, clause, columnResolver, parameterResolver)) yield return rule;
    }

    #endregion

    #region Private Methods

    private IEnumerable<IValidationRule> ClauseRules(
        ValidationContext validationContext,
        IRelationshipClause clause,
        IColumnReferenceResolver columnResolver,
        IParameterResolver parameterResolver)
    {
        IFlexibleRelationshipForeignKeyClauseExpression? localExpression = clause.ForeignKeyExpression;
        OperatorType operatorType = clause.Operator;
        IFlexibleRelationshipPrimaryKeyClauseExpression? remoteExpression = clause.PrimaryKeyExpression;

        // A null local side goes to the blank factory, which itself returns nothing when the
        // remote side is null too; a clause with neither side therefore yields only the
        // at-least-one-expression rule.
        if (localExpression == null) return _blankLocalExpressionRemoteClauseExpressionRuleFactory.CreateRules(validationContext, remoteExpression, columnResolver, parameterResolver);

        // Match runs exactly one lambda for the local expression's kind. Only these three
        // factories take the operator as an argument; the blank factory takes none, and its
        // operator rules read the operator from the context instead.
        return localExpression.Match(
            column => _columnLocalExpressionRemoteClauseExpressionRuleFactory.CreateRules(validationContext, column, operatorType, remoteExpression, columnResolver, parameterResolver),
            literal => _literalLocalExpressionRemoteClauseExpressionRuleFactory.CreateRules(validationContext, literal, operatorType, remoteExpression, columnResolver, parameterResolver),
            parameter => _parameterLocalExpressionRemoteClauseExpressionRuleFactory.CreateRules(validationContext, parameter, operatorType, remoteExpression, columnResolver, parameterResolver));
    }

    #endregion
}
