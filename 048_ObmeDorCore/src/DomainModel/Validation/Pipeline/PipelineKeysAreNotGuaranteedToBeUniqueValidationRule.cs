/*
 * Warns that a pipeline's keys may not be unique when the pipeline does not enforce uniqueness
 * itself and the duplicates judge finds that its structure can introduce duplicates. Validate
 * returns null (not applicable) in three cases: when uniqueness is enforced, when the pipeline has
 * no keys, or when the judge throws CyclicOrMissingDependencyException. That exception is logged
 * at debug level.
 */
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

internal class PipelineKeysAreNotGuaranteedToBeUniqueValidationRule : IValidationRule
{
    private readonly IPipeline _pipeline;
    private readonly IPipelineCanIntroduceDuplicatesJudge _pipelineCanIntroduceDuplicatesJudge;
    private readonly IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;
    private readonly ILogger _logger;

    public PipelineKeysAreNotGuaranteedToBeUniqueValidationRule(
        IValidationContext validationContext,
        IPipeline pipeline,
        IPipelineCanIntroduceDuplicatesJudge pipelineCanIntroduceDuplicatesJudge,
        IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge,
        ILogger logger)
    {
        _pipeline = pipeline;
        _pipelineCanIntroduceDuplicatesJudge = pipelineCanIntroduceDuplicatesJudge;
        _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
        _logger = logger;
        ValidationContext = validationContext;
    }
    public System.Enum Code => ValidationCode.PipelineKeysAreNotGuaranteedToBeUnique;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;

    /// <summary>
    /// The message has no format arguments, so it names neither the pipeline nor its keys.
    /// </summary>
    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        // Enforced uniqueness settles the question before the judge is consulted, so the more
        // costly duplicate analysis is skipped.
        if (_pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(_pipeline))
        {
            return null;
        }
            
        // Without keys there is nothing whose uniqueness could be guaranteed, so the rule does not
        // apply.
        if (_pipeline.Keys.None())
        {
            return null;
        }

        try
        {
            // The `is false` check inverts the verdict: the result is true (pass) when duplicates
            // cannot be introduced and false when they can.
            return _pipelineCanIntroduceDuplicatesJudge.PipelineCanIntroduceDuplicates(_pipeline) is false;
        }
        // If there are any cyclic or missing dependencies
        // in the pipeline, we can't correctly identify whether or not the pipeline structure will
        // introduce duplicates in the future (because some keys may not exist yet...) so the validation
        // should not be triggered.
        catch (CyclicOrMissingDependencyException)
        {
            // Serilog records the pipeline's default-culture name as the structured Pipeline
            // property. The exception itself is not logged.
            _logger.Debug(
                "Cyclic dependency encountered when validating duplicates on {Pipeline}",
                _pipeline.Name.Display.DefaultCultureValue);
            return null;
        }
    }
}
