/*
 * Collects the validation rules for a flexible relationship: a rule about the relationship having
 * no conditions, then the per-clause rules for each clause under its root clause group. One column
 * reference resolver is built per call, pairing a local schema accumulated from the pipeline's
 * steps with a remote schema, and is shared by every clause. The context must already carry
 * PipelineRelationshipBase, which RelationshipRuleSet sets before calling here.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

public class FlexibleRelationshipRuleSet
{
    #region Constructors

    public FlexibleRelationshipRuleSet(FlexibleRelationshipClauseRuleSet flexibleRelationshipClauseRuleSet)
    {
        _flexibleRelationshipClauseRuleSet = flexibleRelationshipClauseRuleSet;
    }

    #endregion

    #region Fields

    private readonly FlexibleRelationshipClauseRuleSet _flexibleRelationshipClauseRuleSet;

    #endregion

    #region Public Methods

    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IFlexibleRelationship relationship, IParameterResolver parameterResolver)
    {
        // Yielded first, whether or not the relationship has any clauses.
        yield return new FlexibleRelationshipHasNoConditionsValidationRule(validationContext, relationship);

        foreach (IValidationRule rule in RulesForFilterNode(validationContext, relationship.RootClauseGroup, parameterResolver)) yield return rule;
    }

    #endregion

    #region Private Methods

    private IEnumerable<IValidationRule> RulesForFilterNode(
        ValidationContext validationContext,
        IReadOnlyFilterNode<IRelationshipClause> filterNode,
        IParameterResolver parameterResolver)
    {
        // Built once, before SelectMany, so the accumulated schema is generated once per
        // relationship rather than once per clause.
        ColumnReferenceResolver columnReferenceResolver = CreateColumnReferenceResolver(validationContext);
        return filterNode.Clauses().SelectMany(clause => _flexibleRelationshipClauseRuleSet.GetRules(validationContext, clause, columnReferenceResolver, parameterResolver));
    }

    private static ColumnReferenceResolver CreateColumnReferenceResolver(IValidationContext validationContext)
    {
        IPipeline pipeline = validationContext.Pipeline;
        IPipelineTableSchema localTableSchema = new AccumulatedSchemaGenerator(new SchemaAccumulator()).GenerateAccumulatedStepSchema(pipeline);
        // The null-forgiving operator relies on the caller having set PipelineRelationshipBase in
        // the context.
        IRelationship relationship = validationContext.PipelineRelationshipBase!;
        // A self relationship uses the local schema on both sides; otherwise the primary key
        // pipeline's schema is used, or a new empty PipelineTableSchema when the primary key does
        // not resolve, so that lookups run against an empty schema instead of a null one.
        IPipelineTableSchema remoteTableSchema = relationship.IsSelfRelationship(pipeline)
            ? localTableSchema
            : relationship.ResolvePrimaryKey()?.Schema ?? new PipelineTableSchema();
        return new ColumnReferenceResolver(localTableSchema, remoteTableSchema);
    }

    #endregion
}
