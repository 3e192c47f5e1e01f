/*
 * Raises an error when the last recorded refresh of a picklist pipeline in this model failed, and
 * shows the stored error message. Validate and MessageArguments both go through LastRefreshError,
 * so each call reads the status store again.
 */
namespace ObmeDor.UI.Validation.PicklistPipeline;

using Core.DomainModel.Pipelines;
using Core.DomainModel.Validation;
using Helper;
using Resources;
using ObmeDor.UI;

/// <summary>
/// Validation rule to verify whether the last refresh of the picklist pipeline resulted into a success
/// </summary>
public class PicklistRefreshWasSuccessfulRule : IValidationRule
{
    private readonly ValidationContext _validationContext;
    private readonly IPipeline _pipeline;
    private readonly IPicklistRefreshStatusStore _picklistRefreshStatusStore;
    private readonly IModelResourceBase _modelResource;

    public PicklistRefreshWasSuccessfulRule(ValidationContext validationContext,
                                            IPipeline pipeline,
                                            IPicklistRefreshStatusStore picklistRefreshStatusStore,
                                            IModelResourceBase modelResource)
    {
        _validationContext = validationContext;
        _pipeline = pipeline;
        _picklistRefreshStatusStore = picklistRefreshStatusStore;
        _modelResource = modelResource;
    }

    public Enum Code => ValidationCode.PicklistRefreshWasSuccessful;

    public IValidationContext ValidationContext => _validationContext;

    public Severity Severity => Severity.Error;

    /// <summary>
    /// The second argument comes from the same lookup as Validate, so it holds the stored message
    /// when the last result was Failed and null otherwise.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(_pipeline.Name.Display.Value, LastRefreshError());

    public bool? Validate()
    {
        // Any result other than Failed, including none recorded, passes, so unlike the timeout
        // rule this never returns null.
        return LastRefreshError() == null;
    }

    /// <summary>
    /// Asks for the error message only when the last result is Failed; for any other result it
    /// returns null without reading the message.
    /// </summary>
    private string? LastRefreshError()
    {
        return _picklistRefreshStatusStore.LastRefreshResult(_modelResource.Id, _pipeline.Id) == LastRefreshResult.Failed
            ? _picklistRefreshStatusStore.LastRefreshErrorMessage(_modelResource.Id, _pipeline.Id)
            : null;
    }
}
