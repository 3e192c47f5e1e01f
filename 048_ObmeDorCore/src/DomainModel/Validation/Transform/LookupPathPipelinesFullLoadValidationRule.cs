/*
 * Warns when a pipeline that performs a warehouse incremental merge looks up through a pipeline
 * whose data always full-loads. Validate consults three injected judges in order and records the
 * first offending path part. MessageArguments names that part, so Validate must run before the
 * message is built.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class LookupPathPipelinesFullLoadValidationRule : IValidationRule
{
    private readonly IHydratedLookupSettings _settings;
    private readonly IPipelineDataAlwaysFullLoadsJudge _pipelineDataAlwaysFullLoadsJudge;
    private readonly IPipelinePerformsWarehouseIncrementalMergeJudge _pipelinePerformsWarehouseIncrementalMergeJudge;
    private readonly ILookupHasMissingRelationshipOrPipelinesJudge _lookupHasMissingRelationshipOrPipelinesJudge;
    private ILookupPathPart? _partWithoutKeys;

    public LookupPathPipelinesFullLoadValidationRule(
        IValidationContext validationContext,
        IHydratedLookupSettings settings,
        IPipelineDataAlwaysFullLoadsJudge pipelineDataAlwaysFullLoadsJudge,
        IPipelinePerformsWarehouseIncrementalMergeJudge pipelinePerformsWarehouseIncrementalMergeJudge,
        ILookupHasMissingRelationshipOrPipelinesJudge lookupHasMissingRelationshipOrPipelinesJudge)
    {
        _settings = settings;
        _pipelineDataAlwaysFullLoadsJudge = pipelineDataAlwaysFullLoadsJudge;
        _pipelinePerformsWarehouseIncrementalMergeJudge = pipelinePerformsWarehouseIncrementalMergeJudge;
        _lookupHasMissingRelationshipOrPipelinesJudge = lookupHasMissingRelationshipOrPipelinesJudge;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.LookupPathPipelineIsFullLoad;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Warning;

    public IStringFormatArguments MessageArguments
    {
        // Falls back to an empty key name when no offending part was recorded.
        get { return new StringFormatArguments(_settings.Name.Display.Value).Add(_partWithoutKeys?.RelationshipReference.LastKnownState.PrimaryKey.Name ?? string.Empty); }
    }

    public bool? Validate()
    {
        // With a missing relationship or pipeline the path cannot be checked, so the rule yields
        // null. This check also guards the non-null assertion on Resolve below.
        if (AnyPipelineRequiredByLookupIsMissing())
        {
            return null;
        }

        // Pipelines without an incremental merge pass whatever their lookup path holds.
        if (!_pipelinePerformsWarehouseIncrementalMergeJudge.PerformsWarehouseIncrementalMerge(ValidationContext.Pipeline))
        {
            return true;
        }

        // Scans path parts in order and keeps the first whose primary key pipeline always
        // full-loads; the rule passes only when none does.
        _partWithoutKeys = _settings.LookupPath.FirstOrDefault(p => DataAlwaysFullLoads(p.RelationshipReference.PrimaryKeyReference.Resolve()!));

        return _partWithoutKeys == null;
    }

    /// <summary>
    /// The judge's answer is compared with true, so an undetermined answer counts as not always
    /// full-loading.
    /// </summary>
    private bool DataAlwaysFullLoads(IPipeline pipeline) => _pipelineDataAlwaysFullLoadsJudge.DataAlwaysFullLoads(pipeline) == true;
    private bool AnyPipelineRequiredByLookupIsMissing() => _lookupHasMissingRelationshipOrPipelinesJudge.LookupHasMissingRelationshipOrPipelines(_settings);
}
