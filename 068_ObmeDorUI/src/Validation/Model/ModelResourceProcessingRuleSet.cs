/*
 * Builds the list of validation rules for the model, in a fixed order. The model-level conflict
 * rule comes first. When the history-conflicts switch is on, one sub-resource rule follows for
 * each conflicted sub-resource. Every rule of the wrapped rule set comes last. GetRules is an
 * iterator, so rules are created as the caller enumerates them, and the switch is read at that
 * point rather than at construction.
 */
namespace ObmeDor.UI.Validation.Model;

using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Conflicts;
using Pelvazo.Collections;
using Core.DomainModel.Validation;
using Core.DomainModel.Validation.Model;
using Resources;

/// <summary>
/// Rule set that validates the model against any conflicts.
/// </summary>
public class ModelResourceProcessingRuleSet : IModelProcessingRuleSet
{
    /// <summary>
    /// Wrapped rule set whose rules are yielded after this set's own conflict rules.
    /// </summary>
    private readonly IModelProcessingRuleSet _innerRuleSet;
    private readonly IModelResourceBase _modelResource;
    private readonly IModelSubResourcePropertiesProvider _subResources;
    private readonly IConflictResourceService _conflictResourceService;

    public ModelResourceProcessingRuleSet(IModelProcessingRuleSet innerRuleSet,
                                          IModelResourceBase modelResource,
                                          IModelSubResourcePropertiesProvider subResources,
                                          IConflictResourceService conflictResourceService)
    {
        _innerRuleSet = innerRuleSet;
        _modelResource = modelResource;
        _subResources = subResources;
        _conflictResourceService = conflictResourceService;
    }

    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext)
    {
        yield return new ModelHasNoConflictsValidationRule(validationContext, _modelResource, _conflictResourceService);

        // Gated by the same switch as ModelHasNoConflictsValidationRule, which checks descendants
        // itself only when the switch is off.
        if (CoreSwitch.HistoryConflicts.Enabled)
        {
            foreach (var rule in SubResourceConflicts(validationContext))
            {
                yield return rule;
            }
        }

        foreach (var rule in _innerRuleSet.GetRules(validationContext))
        {
            yield return rule;
        }
    }

    /// <summary>
    /// Merges the six sub-resource collections into one sequence and keeps those already flagged as
    /// conflicted, so a sub-resource without a conflict produces no rule.
    /// </summary>
    private IEnumerable<SubResourceIsNotConflictedRule> SubResourceConflicts(ValidationContext validationContext)
    {
        // Each rule gets its own copy of the context, made by a with expression, with
        // ConflictingResource set to that sub-resource, while the caller's context stays
        // unchanged.
        return new[]
        {
            _subResources.Calculations,
            _subResources.Pipelines,
            _subResources.Roles,
            _subResources.DataSources,
            _subResources.ProcessScripts,
            _subResources.CommonPipelineDefinitions,
        }
            .Flatten()
            .Where(r => r.IsConflicted)
            .Select(r => new SubResourceIsNotConflictedRule(validationContext with
            {
                ConflictingResource = r
            }));
    }
}
