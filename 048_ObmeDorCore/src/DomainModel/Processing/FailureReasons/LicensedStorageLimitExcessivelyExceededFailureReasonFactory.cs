/*
 * Produces the licensed-storage-limit failure reason for its context type, as one Autofac-shared
 * instance registered only under that context's factory interface.
 */
using Autofac.AttributeExtensions;
using global::GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(
    As = [typeof(IModellerTaskFailureReasonFactory<LicensedStorageLimitExcessivelyExceededFailureContext>)])]
public class LicensedStorageLimitExcessivelyExceededFailureReasonFactory
    : IModellerTaskFailureReasonFactory<LicensedStorageLimitExcessivelyExceededFailureContext>
{
    public IModellerTaskFailureReason Create(LicensedStorageLimitExcessivelyExceededFailureContext context)
    {
        // The context is ignored, and each call returns a new reason built without arguments.
        return new LicensedStorageLimitExcessivelyExceededFailureReason();
    }
}
