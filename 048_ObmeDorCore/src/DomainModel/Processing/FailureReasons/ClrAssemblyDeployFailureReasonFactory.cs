/*
 * Singleton factory registered under the generic factory interface for its context; Create ignores
 * the empty context and builds a new reason on every call.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<ClrAssemblyDeployFailureReasonContext>)])]
public class ClrAssemblyDeployFailureReasonFactory : IModellerTaskFailureReasonFactory<ClrAssemblyDeployFailureReasonContext>
{
    public IModellerTaskFailureReason Create(ClrAssemblyDeployFailureReasonContext context) => new ClrAssemblyDeployFailureReason();
}
