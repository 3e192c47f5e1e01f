/*
 * Refreshes a process script's extended properties from its data each time the resource is
 * persisted. HandlePersist opens a child lifetime scope that registers this resource as Resource
 * and the system user as User. It resolves an IPipelineReferenceFactory from that scope and passes
 * it, with the injected pointer resolver, to UpdateFromData. The scope is disposed as soon as the
 * update returns.
 */
using Autofac.AttributeExtensions;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources
{
    [InstancePerDependency(As = new[] { typeof(IResourcePersistHandler<ProcessScriptResource>) })]
    public class ProcessScriptResourcePersistHandler : IResourcePersistHandler<ProcessScriptResource>
    {
        private readonly ILifetimeScope _parentScope;
        private readonly IPipelinePointerResolver _pipelinePointerResolver;

        public ProcessScriptResourcePersistHandler(ILifetimeScope parentScope,
            IPipelinePointerResolver pipelinePointerResolver)
        {
            _parentScope = parentScope;
            _pipelinePointerResolver = pipelinePointerResolver;
        }

        public void HandlePersist(ProcessScriptResource resource)
        {
            // The instances registered here are what the factory resolved below receives when it
            // depends on Resource or User inside this scope.
            using (var processingScope = _parentScope.BeginLifetimeScope(b =>
                   {
                       b.RegisterInstance(resource)
                           .As<Resource>();
                       var user = InternalUsers.SystemUser;
                       b.RegisterInstance(user)
                           .As<User>();
                   }))
            {
                var pipelineReferenceFactory = processingScope.Resolve<IPipelineReferenceFactory>();
                resource.Properties.ExtendedProperties.OfTypeOrDefault<ProcessScriptResourceProperties>()
                    .UpdateFromData(resource.Data, _pipelinePointerResolver, pipelineReferenceFactory);
            }
        }
    }
}
