/*
 * Builds the seven validation rules for one relationship column mapping, as a lazy sequence in
 * fixed order. It first copies the context with the mapping set. The relationship goes to every
 * rule. The foreign key schema goes to the three rules that check against it. The injected judge
 * factory goes to the data-types-same rule.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
    /// <summary>
    /// Registered as a single shared instance; it holds only the judge factory.
    /// </summary>
    [SingleInstance]
    public class RelationshipMappingRuleSet
    {
        private IRelationshipMappingMatchesSourceMappingJudgeFactory _judgeFactory;

        public RelationshipMappingRuleSet(IRelationshipMappingMatchesSourceMappingJudgeFactory relationshipMappingMatchesSourceJudgeFactory)
        {
            _judgeFactory = relationshipMappingMatchesSourceJudgeFactory;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, ICubeRelationshipMapping mapping, ICubeRelationship relationship, IPipelineTableSchema foreignKeySchema)
        {
            // Each yielded rule reads the mapping through this copied context, not through a
            // separate argument.
            validationContext = validationContext with { CubeRelationshipMapping = mapping };

            yield return new RelationshipHasPrimaryKeyColumnValidationRule(validationContext, relationship);
            yield return new PrimaryKeyColumnExistsValidationRule(validationContext, relationship);
            yield return new RelationshipHasForeignKeyColumnValidationRule(validationContext, relationship);
            yield return new ForeignKeyColumnExistsValidationRule(validationContext, relationship, foreignKeySchema);
            yield return new RelationshipColumnMappingDataTypesMatchRule(validationContext, relationship, foreignKeySchema);
            yield return new RelationshipColumnMappingDataTypesSameValidationRule(validationContext, relationship, _judgeFactory, foreignKeySchema);
            yield return new PrimaryKeyColumnUniqueValidationRule(validationContext, relationship);
        }
    }
}
