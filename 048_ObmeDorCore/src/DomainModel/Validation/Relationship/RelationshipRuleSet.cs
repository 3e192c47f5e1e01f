/*
 * Entry point for relationship validation, with one overload each for ordinary relationships (cube
 * or flexible), many-to-many relationships and reference relationships. Each overload copies the
 * context with the relationship stored in the matching property, so downstream rules can read it,
 * then hands off to the rule set for that kind. Only the ordinary overload adds shared rules of
 * its own before the kind-specific ones.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;
using ObmeDor.Core.DomainModel.Validation.RelationshipMapping;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

public class RelationshipRuleSet
{
    #region Constructors

    public RelationshipRuleSet(
        FlexibleRelationshipRuleSet flexibleRelationshipRuleSet,
        CubeRelationshipRuleSet cubeRelationshipRuleSet,
        ManyToManyRelationshipRuleSet manyToManyRelationshipRuleSet,
        ReferenceRelationshipRuleSet referenceRelationshipRuleSet)
    {
        _flexibleRelationshipRuleSet = flexibleRelationshipRuleSet;
        _cubeRelationshipRuleSet = cubeRelationshipRuleSet;
        _manyToManyRelationshipRuleSet = manyToManyRelationshipRuleSet;
        _referenceRelationshipRuleSet = referenceRelationshipRuleSet;
    }

    #endregion

    #region Fields

    private readonly FlexibleRelationshipRuleSet _flexibleRelationshipRuleSet;
    private readonly CubeRelationshipRuleSet _cubeRelationshipRuleSet;
    private readonly ManyToManyRelationshipRuleSet _manyToManyRelationshipRuleSet;
    private readonly ReferenceRelationshipRuleSet _referenceRelationshipRuleSet;

    #endregion

    #region Public Methods

    public IEnumerable<IValidationRule> GetRules(
        ValidationContext validationContext,
        IPipelineTableSchema foreignKeySchema,
        IRelationship relationship,
        ITabularRelationshipGraphProvider tabularRelationshipGraphProvider,
        IParameterResolver parameterResolver,
        CubeRelationshipSet cubeRelationshipSet,
        bool hasCube)
    {
        // PipelineRelationshipBase must be set here, because FlexibleRelationshipRuleSet
        // dereferences it with the null-forgiving operator when it builds the column resolver.
        var innerValidationContext = validationContext with {PipelineRelationshipBase = relationship};

        // These three rules are yielded for both cube and flexible relationships, before either
        // branch runs.
        yield return new PrimaryKeyExistsValidationRule(innerValidationContext);
        yield return new PrimaryKeyTableValidationRule(innerValidationContext);
        yield return new RelationshipNameUniqueValidationRule(innerValidationContext, relationship.Name);

        // Match picks the cube or the flexible branch; only the cube branch needs the foreign key
        // schema, graph provider, relationship set and hasCube, and only the flexible branch needs
        // the parameter resolver. As this is an iterator, the chosen rule set runs only once
        // enumeration reaches the loop below.
        IEnumerable<IValidationRule> relationshipRules = relationship.Match(
            cube => _cubeRelationshipRuleSet.GetRules(innerValidationContext, foreignKeySchema, cube, tabularRelationshipGraphProvider, cubeRelationshipSet, hasCube),
            flex => _flexibleRelationshipRuleSet.GetRules(innerValidationContext, flex, parameterResolver));

        foreach (IValidationRule relationshipRule in relationshipRules) yield return relationshipRule;
    }

    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IManyToManyRelationship relationship)
    {
        // Unlike the first overload, this returns the delegate's sequence directly and adds no
        // shared rules.
        var innerValidationContext = validationContext with {ManyToManyRelationship = relationship};
        return _manyToManyRelationshipRuleSet.GetRules(innerValidationContext, relationship);
    }
    
    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IReferenceRelationship relationship)
    {
        // Same pattern as the many-to-many overload, storing the relationship in
        // ReferenceRelationship instead.
        var innerValidationContext = validationContext with {ReferenceRelationship = relationship};
        return _referenceRelationshipRuleSet.GetRules(innerValidationContext, relationship);
    }

    #endregion
}
