/*
 * Singleton factory for data validation contexts; each Create wraps the given context in a new
 * reason, so no text is built until GetMessage is called.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<DataValidationFailureContext>)])]
public class DataValidationFailureReasonFactory : IModellerTaskFailureReasonFactory<DataValidationFailureContext>
{
    public IModellerTaskFailureReason Create(DataValidationFailureContext context) => new DataValidationFailureReason(context);
}
