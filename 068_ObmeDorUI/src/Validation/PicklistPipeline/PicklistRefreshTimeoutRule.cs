/*
 * Warns when the last recorded refresh of a picklist pipeline in this model timed out. The status
 * store is queried by model id and pipeline id. With no recorded result the rule returns null and
 * gives no verdict, and any other recorded result passes. The message carries the pipeline's
 * display name and the timeout in seconds.
 */
namespace ObmeDor.UI.Validation.PicklistPipeline;

using Core.DomainModel.Pipelines;
using Core.DomainModel.Validation;
using Helper;
using Resources;
using ObmeDor.UI;
using ObmeDor.UI.Controllers;
using Pelvazo.Primitives;

public class PicklistRefreshTimeoutRule : IValidationRule
{
    private readonly ValidationContext _context;
    private readonly IPipeline _pipeline;
    private readonly IPicklistRefreshStatusStore _picklistRefreshStatusStore;
    private readonly IModelResourceBase _modelResource;
    /// <summary>
    /// Used only to show the limit in the message; no time is measured in this rule.
    /// </summary>
    private readonly PicklistRefreshTimeoutSeconds _picklistRefreshTimeoutSeconds;

    public PicklistRefreshTimeoutRule(ValidationContext context,
                                      IPipeline pipeline,
                                      IPicklistRefreshStatusStore picklistRefreshStatusStore,
                                      IModelResourceBase modelResource,
                                      PicklistRefreshTimeoutSeconds picklistRefreshTimeoutSeconds)
    {
        _context = context;
        _pipeline = pipeline;
        _picklistRefreshStatusStore = picklistRefreshStatusStore;
        _modelResource = modelResource;
        _picklistRefreshTimeoutSeconds = picklistRefreshTimeoutSeconds;
    }

    public Enum Code => Core.DomainModel.Validation.ValidationCode.PicklistRefreshHasTimedOut;
    public IValidationContext ValidationContext => _context;

    /// <summary>
    /// A warning, whereas a failed refresh is reported as an error by
    /// PicklistRefreshWasSuccessfulRule.
    /// </summary>
    public Severity Severity => Severity.Warning;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(_pipeline.Name.Display.Value, _picklistRefreshTimeoutSeconds.Value.ToString());

    public bool? Validate()
    {
        var result = _picklistRefreshStatusStore.LastRefreshResult(_modelResource.Id, _pipeline.Id);

        if (!result.HasValue)
        {
            // Null rather than true, because a pipeline with no recorded refresh has no outcome to
            // judge.
            return null;
        }

        // A result of Failed also passes here, since failures are reported by
        // PicklistRefreshWasSuccessfulRule.
        return result != LastRefreshResult.TimedOut;
    }
}
