/*
 * Assembles the validation rules for one cube relationship. It starts with a fixed series of key,
 * name, mapping, cardinality, cycle, path-ambiguity and history-revision rules. Dimension-name
 * rules follow when the model has a cube, and then the rules for each of the relationship's
 * mappings. The services taken by the constructor are shared by every rule it creates, while the
 * per-call arguments tie the rules to one validation context, foreign-key schema and relationship.
 * GetRules is an iterator, so no rule is built until the caller enumerates the sequence, and each
 * enumeration builds fresh rule instances.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;
using ObmeDor.Core.DomainModel.Validation.RelationshipMapping;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class CubeRelationshipRuleSet
    {
        private readonly ICubeRelationshipDimensionNameRuleSet _dimensionNameRuleSet;
        private readonly RelationshipMappingRuleSet _relationshipMappingRuleSet;
        private readonly ICompositeKeyColumnHelper _compositeKeyColumnHelper;
        private readonly IReadOnlyModel _model;
        private readonly IReportingRelationshipResolver _reportingRelationshipResolver;
        private readonly IHistoryStepProvider _historyStepProvider;
        private readonly IRelationshipCycleDetector _relationshipCycleDetector;

        public CubeRelationshipRuleSet(
            ICubeRelationshipDimensionNameRuleSet dimensionNameRuleSet,
            RelationshipMappingRuleSet relationshipMappingRuleSet,
            ICompositeKeyColumnHelper compositeKeyColumnHelper,
            IReadOnlyModel model,
            IReportingRelationshipResolver reportingRelationshipResolver,
            IHistoryStepProvider historyStepProvider,
            IRelationshipCycleDetector relationshipCycleDetector)
        {
            _dimensionNameRuleSet = dimensionNameRuleSet;
            _relationshipMappingRuleSet = relationshipMappingRuleSet;
            _compositeKeyColumnHelper = compositeKeyColumnHelper;
            _model = model;
            _reportingRelationshipResolver = reportingRelationshipResolver;
            _historyStepProvider = historyStepProvider;
            _relationshipCycleDetector = relationshipCycleDetector;
        }

        /// <summary>
        /// Rules are yielded in the order written. foreignKeySchema reaches only the
        /// history-revision rules and the mapping rules, and tabularRelationshipGraphProvider
        /// reaches only the ambiguous-path rule, so a caller must supply them even when hasCube is
        /// false.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(
            ValidationContext validationContext,
            IPipelineTableSchema foreignKeySchema,
            ICubeRelationship relationship,
            ITabularRelationshipGraphProvider tabularRelationshipGraphProvider,
            CubeRelationshipSet cubeRelationshipSet,
            bool hasCube)
        {
            // Unlike the other rules, the warehouse-keys rule also receives the read-only model
            // and the composite-key helper.
            yield return new WarehouseKeysMappedValidationRule(validationContext, _model, validationContext.Pipeline, relationship, _compositeKeyColumnHelper, _reportingRelationshipResolver);
            yield return new LogicalKeysMappedValidationRule(validationContext, validationContext.Pipeline, relationship, _reportingRelationshipResolver);
            yield return new AttributeRelationshipLogicalKeysMappedValidationRule(validationContext, validationContext.Pipeline, relationship, _reportingRelationshipResolver);
            yield return new RelationshipPrimaryKeyHasNoLogicalKeysValidationRule(validationContext, relationship);
            yield return new RelationshipNameUniquelyIdentifiesPrimaryKeyValidationRule(validationContext, relationship, cubeRelationshipSet);
            yield return new RelationshipHasNoMappingsValidationRule(validationContext, relationship);
            yield return new CubeRelationshipIsSelfRelationshipValidationRule(validationContext, relationship);
            yield return new NonDefaultCubeRelationshipNameValidationRule(validationContext, relationship);
            yield return new RelationshipCardinalityExistsValidationRule(validationContext, relationship);
            yield return new RelationshipDoesNotCreateCycleInTabularValidationRule(validationContext, validationContext.Pipeline, relationship, _relationshipCycleDetector);
            yield return new AmbiguousRelationshipPathsAreNotPresentValidationRule(relationship, validationContext.Pipeline, validationContext, tabularRelationshipGraphProvider);
            yield return new RelationshipHasHistoryRevisionInferenceColumnValidationRule(validationContext, relationship, _historyStepProvider);
            yield return new HistoryRevisionInferenceColumnExistsValidationRule(validationContext, foreignKeySchema, relationship, _historyStepProvider);
            yield return new HistoryRevisionInferenceColumnIsValidDateTypeValidationRule(validationContext, foreignKeySchema, relationship, _historyStepProvider);
            yield return new HistoryRevisionInferenceColumnIsNotPelvazoTimeStampColumnValidationRule(validationContext, foreignKeySchema, relationship, _historyStepProvider);

            // When hasCube is false the dimension-name rules are not yielded at all, rather than
            // being yielded and reporting a result.
            if (hasCube)
            {
                foreach (var rule in _dimensionNameRuleSet.GetRules(validationContext, relationship))
                {
                    yield return rule;
                }
            }
            // Mapping rules come last and are produced whatever the value of hasCube.
            foreach (var rule in GetMappingRules(validationContext, relationship, foreignKeySchema))
            {
                yield return rule;
            }
        }

        /// <summary>
        /// Flattens the mapping rule set over relationship.Mappings in their order, and a
        /// relationship with no mappings adds no rules here. For example, two mappings that each
        /// give three rules yield six rules, with the first mapping's three first.
        /// </summary>
        private IEnumerable<IValidationRule> GetMappingRules(
            ValidationContext validationContext,
            ICubeRelationship relationship,
            IPipelineTableSchema foreignKeySchema) =>
            relationship.Mappings.SelectMany(mapping =>
                _relationshipMappingRuleSet.GetRules(validationContext, mapping, relationship, foreignKeySchema));
    }
}
