/*
 * Configures a process script view. It pulls in the model module and exposes the script resource's
 * Data as mutable state. It hydrates that state into an IMutableProcessScript using the script and
 * pipeline reference factories, then adds the view info, rule set, background validation and a
 * repository built for the resource.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.View;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules
{
    public class ProcessScriptModule : IViewModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterModule<ModelModule>();

            builder.Register(c => c.Resolve<ProcessScriptResource>().Data).As<IMutableProcessScriptState>();
            // Hydration resolves the state registration above rather than the resource, so both
            // paths read the resource's Data.
            builder.Register(c => c.Resolve<IProcessScriptHydrater>().Hydrate(c.Resolve<IMutableProcessScriptState>(),c.Resolve<IMutableProcessScriptReferenceFactory>(),c.Resolve<IPipelineReferenceFactory>())).As<IMutableProcessScript>();

            builder.RegisterType<ProcessScriptResourceView>().As<IResourceViewInfo>();
            
            builder.RegisterResourceRuleSet<IProcessScriptWithDependenciesRuleSet>();

            builder.RegisterType<DomainResourceBackgroundValidationModule<IMutableProcessScriptState>>().As<IBackgroundValidationModule>();
            
            // Within a lifetime scope, IRepository and IResourceResolver give one shared
            // repository created for this script resource.
            builder.Register(c => c.Resolve<IRepositoryFactory>().CreateForResource(c.Resolve<ProcessScriptResource>())).As<IRepository>().As<IResourceResolver>().InstancePerLifetimeScope();

            builder.RegisterType<ModelSubResourceModelViewModel>().As<IModelViewModel>();
        }
    }
}
