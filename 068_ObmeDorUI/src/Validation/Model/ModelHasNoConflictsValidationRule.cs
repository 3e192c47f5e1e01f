/*
 * Decides whether the model resource is free of conflicts, and raises an error with code
 * ModelIsInConflict when it is not. The history-conflicts switch decides how this is checked. When
 * the switch is on, only the model's own conflicted flag counts. When it is off, the conflict
 * service is asked about the model and about its descendants.
 */
namespace ObmeDor.UI.Validation.Model;

using GarmeFen.Core;
using GarmeFen.Core.Resources.Conflicts;
using Core.DomainModel.Validation;
using Core.DomainModel.Validation.Model;
using Resources;

/// <summary>
/// Checks the model for conflicts.
/// </summary>
public class ModelHasNoConflictsValidationRule : IValidationRule
{
    private readonly IModelResourceBase _modelResource;
    private readonly IConflictResourceService _conflictResourceService;

    public ModelHasNoConflictsValidationRule(
        IValidationContext validationContext,
        IModelResourceBase modelResource,
        IConflictResourceService conflictResourceService)
    {
        _modelResource = modelResource;
        _conflictResourceService = conflictResourceService;
        ValidationContext = validationContext;
    }

    public Enum Code => ModelResourceValidationCode.ModelIsInConflict;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        if(CoreSwitch.HistoryConflicts.Enabled)
        {
            // With the switch on, descendants are not checked here, because
            // ModelResourceProcessingRuleSet yields a separate rule for each conflicted
            // sub-resource.
            return !_modelResource.Properties.IsConflicted;
        }
        
        // A conflict on the model itself or on any descendant fails the rule, so this branch
        // returns only true or false, never null.
        return !(_conflictResourceService.IsConflictedResource(_modelResource.Properties) ||
                 _conflictResourceService.HasConflictedDescendants(_modelResource.Properties));
    }
}
