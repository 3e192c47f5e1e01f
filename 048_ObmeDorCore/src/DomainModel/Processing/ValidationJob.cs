/*
 * PerformAction runs the validator once and stores its errors, then logs each one; IsInError,
 * Errors and FailureReasons all read that stored list, so they reflect only the most recent run.
 * The job's state between runs lives in that one field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarmeFen.Core.BackgroundTasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing;

/// <summary>
/// Runs the validator over one rule set (as ValidationJobFactory and ModellerCoreModule build it) and
/// keeps the errors found; any error puts the job in error, which fails the run, and the errors become
/// the job's failure reasons.
/// </summary>
public class ValidationJob<TRuleSet> : Job, IValidationJob<TRuleSet>
    where TRuleSet : IRuleSet
{
    private readonly IValidator _validator;
    private readonly TRuleSet _ruleSet;
    private readonly IValidationLogPropertiesBuilder _validationLogPropertiesBuilder;
    private readonly IValidationTaskFailureContextGenerator _validationTaskFailureContextGenerator;
    /// <summary>
    /// Starts as an empty array, so before the job runs it is not in error and reports no failure
    /// reasons.
    /// </summary>
    private IReadOnlyList<IValidationResult> _errors = new IValidationResult[0];

    public ValidationJob(IValidator validator, TRuleSet ruleSet,
        IValidationLogPropertiesBuilder validationLogPropertiesBuilder,
        IValidationTaskFailureContextGenerator validationTaskFailureContextGenerator)
    {
        _validator = validator;
        _ruleSet = ruleSet;
        _validationLogPropertiesBuilder = validationLogPropertiesBuilder;
        _validationTaskFailureContextGenerator = validationTaskFailureContextGenerator;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    public IEnumerable<IValidationResult> Errors => _errors;

    protected override bool IsInError => _errors.Count > 0;

    /// <summary>
    /// Recomputed on every read from the current errors, so reading it before the run yields
    /// nothing.
    /// </summary>
    public override IEnumerable<ITaskFailureContext> FailureReasons => _validationTaskFailureContextGenerator.FailureReasons(_errors);

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        // ToList fixes the results once, so every later read sees the same errors; a second run
        // replaces, not adds to, the first.
        _errors = _validator.Validate(_ruleSet, cancellationToken).Errors().ToList();
        foreach (var error in _errors)
        {
            logger.Warning("Validation failed: {ValidationMessage}", _validationLogPropertiesBuilder.GetFormattedMessage(error));
        }
    }
}
