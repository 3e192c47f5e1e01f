/*
 * Warns when a lookup targets another pipeline whose data can hold duplicate values for the
 * lookup's remote columns. Validate returns null when the lookup is missing its relationship or
 * pipelines, or when the current pipeline already enforces uniqueness. Otherwise it goes through
 * the lookup's pipelines that are not based on keys, skipping the current pipeline, and looks for
 * the first one the duplicates judge flags. That match is kept in _result, and MessageArguments
 * reads it to name the columns and the pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Validation.Transform;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

internal class CreateUniqueIndexOnMappingTableValidationRule : IValidationRule
{
    private readonly ILookupMappingsIntroduceDuplicatesJudge
        _lookupMappingsIntroduceDuplicatesJudge;
    private readonly IHydratedLookupSettings _settings;
    private readonly ILookupHasMissingRelationshipOrPipelinesJudge
        _lookupHasMissingRelationshipOrPipelines;

    private readonly IPipelineEnforcesUniquenessJudge
        _pipelineEnforcesUniquenessJudge;

    /// <summary>
    /// Validate sets this to the first offending pipeline, paired with that pipeline's remote
    /// column references, or to none when nothing is flagged.
    /// </summary>
    private Maybe<(IPipeline pipeline, Maybe<IReadOnlyList<IRemoteColumnReference>>
        remoteColumnReferences)> _result;
    private readonly ILookupPipelinesBasedOnKeys _lookupPipelinesBasedOnKeys;

    public CreateUniqueIndexOnMappingTableValidationRule(
        IValidationContext validationContext,
        ILookupMappingsIntroduceDuplicatesJudge lookupMappingsIntroduceDuplicatesJudge,
        IHydratedLookupSettings settings,
        ILookupHasMissingRelationshipOrPipelinesJudge lookupHasMissingRelationshipOrPipelinesJudge,
        IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge,
        ILookupPipelinesBasedOnKeys lookupPipelinesBasedOnKeys)
    {
        ValidationContext = validationContext;
        _lookupMappingsIntroduceDuplicatesJudge = lookupMappingsIntroduceDuplicatesJudge;
        _settings = settings;
        _lookupHasMissingRelationshipOrPipelines = lookupHasMissingRelationshipOrPipelinesJudge;
        _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
        _lookupPipelinesBasedOnKeys = lookupPipelinesBasedOnKeys;
    }
        
    public System.Enum Code => ValidationCode.LookupTargetsNonUniqueData;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;

    /// <summary>
    /// This reads _result without checking it, so it is meaningful only after Validate has returned
    /// false. Column names are quoted and joined, and null or empty names are dropped. For example,
    /// references named Id and Code give "Id", "Code".
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments()
            .Add(
                string.Join(", ", _result.OrNullable()!.Value.remoteColumnReferences
                    .SelectMany(c =>
                        c.Select(cc => cc.Name?.Value.SurroundWith("\"")))
                    .NotNullOrEmpty()))
            .Add(_result.OrNullable()!.Value.pipeline.Name.Display.DefaultCultureValue);

    public bool? Validate()
    {
        if (_lookupHasMissingRelationshipOrPipelines.LookupHasMissingRelationshipOrPipelines(
            _settings))
        {
            return null;
        }

        if (_pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(ValidationContext.Pipeline))
        {
            return null;
        }

        // Skipping the pipeline being validated keeps a lookup onto that pipeline out of the
        // search. A null verdict counts as no, and FirstOrNone stops at the first match.
        _result = _lookupPipelinesBasedOnKeys
            .FindLookupPipelinesNotBasedOnKeys(_settings)
            .Where(r => !ValidationContext.Pipeline.Equals(r.pipeline))
            .Where(r => CanIntroduceDuplicates(r.pipeline, r.remoteColumnReferences) ?? false)
            .FirstOrNone();

        // Returns true (pass) when no offending pipeline was found and false when one was.
        return _result.None();
    }

    private bool? CanIntroduceDuplicates(IPipeline targetPipeline,
        Maybe<IReadOnlyList<IRemoteColumnReference>> maybeRemoteColumns)
    {
        // Without remote column references, duplicates cannot be judged, so null is returned and
        // the filter in Validate drops that pipeline.
        var remoteColumns = maybeRemoteColumns.OrNull();
        if (remoteColumns is null)
        {
            return null;
        }
        return _lookupMappingsIntroduceDuplicatesJudge.LookupMappingsIntroduceDuplicates(
            targetPipeline,
            remoteColumns);
    }
}
