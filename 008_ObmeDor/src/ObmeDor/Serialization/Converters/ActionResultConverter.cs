/*
 * Converts action results to and from their serialization model, folding the result type into a
 * success flag and a warning flag.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core.Actions;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(IActionResultConverter) })]
public class ActionResultConverter : ReferenceTypeConverter<ActionResult, SActionResult>, IActionResultConverter
{
    protected override SActionResult ToSerializationModelWhenNotNull(ActionResult domainModel)
        => new()
        {
            WasSuccessful = domainModel.WasSuccessful,
            Warning = domainModel.Result == ActionResultType.Warning,
            Message = domainModel.Message
        };

    // The four patterns cover every pair of flags, so the switch always matches. WasSuccessful
    // false yields a failed result whatever Warning says; for example, {false, true} reads back as
    // failed.
    protected override ActionResult ToDomainModelWhenNotNull(SActionResult serializationModel) =>
        serializationModel switch
        {
            { WasSuccessful: true, Warning: false } => new SuccessfulActionResult(serializationModel.Message),
            { WasSuccessful: true, Warning: true } => new WarningActionResult(serializationModel.Message),
            { WasSuccessful: false } => new FailedActionResult(serializationModel.Message)
        };
}
