using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Provides a mapping step base class that provides the basic mapping settings to its implementations.
/// </summary>
public abstract class MappingStepBase : Step, IMappingStepBase
{
    private readonly MappingStepStateBase _state;

    /// <summary>
    /// Keeps the state only to expose its mapping settings; everything else goes through the common
    /// implementation.
    /// </summary>
    protected MappingStepBase(MappingStepStateBase state, ICommonStepImplementation commonStepImplementation) : base(commonStepImplementation)
    {
        _state = state;
    }
        
    public ColumnMappingTransformSettings MappingSettings => _state.MappingSettings;
}
