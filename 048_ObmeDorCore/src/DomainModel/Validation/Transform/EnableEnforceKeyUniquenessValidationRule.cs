/*
 * Warning rule for a lookup pipeline that does not enforce key uniqueness: it searches the
 * pipelines found from the lookup settings' keys for another one that can introduce duplicate
 * rows. Validate first skips pipelines that already enforce uniqueness, then records the first
 * offending pipeline in _pipeline, which MessageArguments reads afterwards to name it. A cyclic or
 * missing dependency during the search makes the result null instead of a failure.
 */
using System;
using System.Linq;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using Pelvazo.Text;
using ILogger = Serilog.ILogger;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class EnableEnforceKeyUniquenessValidationRule : IValidationRule
{
    private readonly IPipelineCanIntroduceDuplicatesJudge _pipelineCanIntroduceDuplicatesJudge;
    private readonly IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;
    private readonly ILookupPipelinesBasedOnKeys _pipelinesBasedOnKeys;
    private readonly IHydratedLookupSettings _lookupSettings;
    private readonly ILogger _logger;

    public EnableEnforceKeyUniquenessValidationRule(IValidationContext validationContext,
        ILookupPipelinesBasedOnKeys pipelinesBasedOnKeys, IHydratedLookupSettings lookupSettings,
        IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge,
        IPipelineCanIntroduceDuplicatesJudge pipelineCanIntroduceDuplicatesJudge, ILogger logger)
    {
        ValidationContext = validationContext;
        _pipelinesBasedOnKeys = pipelinesBasedOnKeys;
        _lookupSettings = lookupSettings;
        _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
        _pipelineCanIntroduceDuplicatesJudge = pipelineCanIntroduceDuplicatesJudge;
        _logger = logger;
    }

    public Enum Code => ValidationCode.LookupOnPrimaryKeyCanIntroduceDuplicates;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;

    /// <summary>
    /// Uses the display name of the recorded pipeline, or an empty string when none was recorded.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(_pipeline.Select(p => p.Name.Display.Value).Or(string.Empty));

    /// <summary>
    /// Set by Validate; None when no offending pipeline was found.
    /// </summary>
    private Maybe<IPipeline> _pipeline;

    public bool? Validate()
    {
        // A pipeline that enforces uniqueness itself is not exposed to the duplicates, so the rule
        // does not apply.
        if (_pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(ValidationContext.Pipeline))
            return null;

        try
        {
            var pipelines = _pipelinesBasedOnKeys.FindLookupPipelinesBasedOnKeys(_lookupSettings);

            // Skips the pipeline being validated and any pipeline that enforces uniqueness; the ==
            // true test treats a null answer from the judge as not introducing duplicates.
            _pipeline = pipelines
                .Where(p => !ValidationContext.Pipeline.Equals(p))
                .Where(p => !_pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(p))
                .Where(p => _pipelineCanIntroduceDuplicatesJudge.PipelineCanIntroduceDuplicates(p) == true)
                .FirstOrNone();
        }
        catch (CyclicOrMissingDependencyException)
        {
            // Logged only at debug level; returning null keeps the dependency problem from being
            // reported as a duplicate warning.
            _logger.Debug("Cyclic dependency encountered when validating duplicates on {LookupColumn} in {Pipeline}",
                _lookupSettings.Name.Display.Value, ValidationContext.Pipeline.Name.Display.DefaultCultureValue);
            return null;
        }

        // Passes only when no offending pipeline was found.
        return _pipeline.None();
    }
}
