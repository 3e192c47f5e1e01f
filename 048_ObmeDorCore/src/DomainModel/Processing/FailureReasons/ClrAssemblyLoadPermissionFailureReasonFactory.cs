/*
 * Singleton factory bound to the generic interface for the permission context; since that context
 * carries no data, Create simply returns a new reason on each call.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<ClrAssemblyLoadPermissionFailureContext>)])]
public class ClrAssemblyLoadPermissionFailureReasonFactory : IModellerTaskFailureReasonFactory<ClrAssemblyLoadPermissionFailureContext>
{
    public IModellerTaskFailureReason Create(ClrAssemblyLoadPermissionFailureContext context) => new ClrAssemblyLoadPermissionFailureReason();
}
