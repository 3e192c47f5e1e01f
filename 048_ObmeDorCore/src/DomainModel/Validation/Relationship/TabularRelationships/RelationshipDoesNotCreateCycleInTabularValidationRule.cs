/*
 * Error rule that fails when a cube relationship would be part of a relationship cycle in a
 * tabular model. Validate returns null for models without tabular deployment and for relationships
 * the pipeline does not consider. Otherwise it asks the cycle detector for the pipeline's cycles
 * and passes only when no cycle contains the relationship's resolved primary key.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ValidationRulePipeline = ObmeDor.Core.DomainModel.Pipelines.IPipeline;
using ValidationRuleRelationship = ObmeDor.Core.DomainModel.Pipelines.ICubeRelationship;
namespace ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;
public class RelationshipDoesNotCreateCycleInTabularValidationRule : IValidationRule
{
    private readonly ValidationRulePipeline                          pipeline;
    private readonly ValidationRuleRelationship                      relationship;
    private readonly IRelationshipCycleDetector relationshipCycleDetector;
    public RelationshipDoesNotCreateCycleInTabularValidationRule(IValidationContext validationContext, ValidationRulePipeline pipeline, ValidationRuleRelationship relationship, IRelationshipCycleDetector relationshipCycleDetector)
    {
        this.pipeline                  = pipeline;
        this.relationship              = relationship;
        this.relationshipCycleDetector = relationshipCycleDetector;
        ValidationContext              = validationContext;
    }

    public Enum Code => ValidationCode.RelationshipWillCreateTabularCycle;

    public IValidationContext          ValidationContext { get; }
    public Severity                    Severity          => Severity.Error;
    public IStringFormatArguments      MessageArguments  => new StringFormatArguments(relationship.Name.Value);

    public bool? Validate()
    {
        if (!ValidationContext.Model.SupportsTabularDeployment() || !relationship.ConsiderRelationship(pipeline))
        {
            return null;
        }

        // Each detected cycle is a sequence of items compared by Equals against the primary-key
        // target, and that target is resolved again for every comparison.
        var cdl = relationshipCycleDetector.DetectRelationshipCycles(pipeline);
        return cdl.None(c => c.Any(p => p.Equals(relationship.ResolvePrimaryKey())));
    }
}
