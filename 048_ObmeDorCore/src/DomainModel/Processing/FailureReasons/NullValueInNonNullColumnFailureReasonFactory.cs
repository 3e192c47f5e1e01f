/*
 * Singleton factory for null-value contexts; Create hands the supplied context unchanged to a new
 * reason, which formats it later in GetMessage.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<NullValueInNonNullColumnFailureContext>)])]
public class NullValueInNonNullColumnFailureReasonFactory : IModellerTaskFailureReasonFactory<NullValueInNonNullColumnFailureContext>
{
    public IModellerTaskFailureReason Create(NullValueInNonNullColumnFailureContext context) => new NullValueInNonNullColumnFailureReason(context);
}
