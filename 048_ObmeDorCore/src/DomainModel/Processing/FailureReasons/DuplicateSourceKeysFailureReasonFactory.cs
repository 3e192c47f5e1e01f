/*
 * Singleton factory for duplicate source key contexts; Create wraps the supplied context in a new
 * reason without inspecting or checking it.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<DuplicateSourceKeysFailureContext>)])]
public class DuplicateSourceKeysFailureReasonFactory : IModellerTaskFailureReasonFactory<DuplicateSourceKeysFailureContext>
{
    public IModellerTaskFailureReason Create(DuplicateSourceKeysFailureContext context) => new DuplicateSourceKeysFailureReason(context);
}
