/*
 * Builds the dependency-injection container setup for the portal. Create picks a SimpleInjector or
 * Autofac builder from a feature switch, registers an assembly provider limited to the bin folder
 * assemblies carrying either published-by attribute, and then adds attributed classes, default
 * registrations, a fixed list of modules, the upgrade-service client and finally modules from
 * plugins. Plugins are found as concrete IPlugin types in those assemblies; each contributes
 * modules and registers resource types through a ResourceRegister, which adds a typed view-state
 * factory, a general factory keyed by resource type and the resource's view modules. The caller
 * receives the builder unbuilt.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Pelvazo.ApiUtils;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Printing;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.DependencyInjection.SimpleInjector;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GalveDor.Core;
// Rename leftover: the client's namespace was reached relatively from the old root namespace.
using UpgradeService = Pelvazo.UpgradeService;

namespace GarmeFen.Portal.Controllers
{
    public class PortalContainerBuilderFactory
    {
        public ContainerBuilder Create(IIsInCloudSetting isInCloud)
        {
            // Both implementations are used only through the ContainerBuilder API below, so every
            // registration applies whichever one the switch selects.
            var builder = CoreSwitch.SimpleInjector.Enabled
                                  ? (ContainerBuilder)new SimpleInjectorContainerBuilder()
                                  : new AutofacContainerBuilder();
            var assemblyProvider = CreateAssemblyProvider();
            // Set globally before any registration so code that reads
            // PelvazoAssemblyProvider.Current sees the same provider the container uses.
            PelvazoAssemblyProvider.Current = assemblyProvider;
            builder.RegisterInstance(assemblyProvider)
                   .As<IPelvazoAssemblyProvider>();
            // Only the filtered assemblies are scanned, so attributed classes in other bin
            // assemblies are not registered.
            builder.RegisterAttributedClasses(assemblyProvider.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblyProvider);
            builder.RegisterMaybe();
            builder.RegisterModule<StartupModule>();
            builder.RegisterModule<SecurityModule>();
            builder.RegisterModule<DiagnosticsModule>();
            builder.RegisterModule<PortalModule>();
            builder.RegisterModule<SettingsModule>();
            builder.RegisterModule<PrintEngineModule>();
            builder.RegisterModule<AnalysisServicesModule>();
            builder.RegisterModule<ResourceViewsModule>();
            builder.RegisterModule<PublicationModule>();
            builder.RegisterModule<StylesModule>();
            builder.RegisterModule<LoggingModule>();
            builder.RegisterModule<ImportExportModule>();
            builder.RegisterModule<ResourceResolutionsModule>();
            // SummaryModule is the one module constructed here with the assembly provider passed
            // in directly.
            builder.RegisterModule(new SummaryModule(assemblyProvider));
            builder.RegisterModule<ResourcePropertiesModule>();

            // Performance monitoring is registered only when the cloud setting is false.
            if (!isInCloud.Value)
            {
                builder.RegisterModule<PerformanceMonitoringModule>();
            }

            builder.RegisterModule(OrganizationModule.Default());
            RegisterUpgradeService(builder);

            // Plugin modules are registered after every built-in module and the upgrade-service
            // client.
            AddModules(builder, assemblyProvider);

            return builder;
        }

        private static void RegisterUpgradeService(ContainerBuilder builder)
        {
            // One upgrade-service client per lifetime scope, built by IServiceClientFactory from
            // the URL and shared key resolved from the container.
            builder.Register<UpgradeService.V3.UpgradeService>(
                       context => context.Resolve<IServiceClientFactory>()
                                         .Create<UpgradeService.V3.UpgradeService>(
                                                                                    context.Resolve<UpgradeServiceUrl>(),
                                                                                    context.Resolve<UpgradeServiceSharedKey>()))
                   .InstancePerLifetimeScope()
                   .As<UpgradeService.V3.IUpgradeService>();

            // Tenants, ReleaseChannels and Schedule are read from the IUpgradeService of the
            // resolving scope, so within one scope they all come from the same client.
            builder.Register(context => context.Resolve<UpgradeService.V3.IUpgradeService>().Tenants)
                   .As<UpgradeService.V3.ITenants>();

            builder.Register(context => context.Resolve<UpgradeService.V3.IUpgradeService>().ReleaseChannels)
                   .As<UpgradeService.V3.IReleaseChannels>();

            builder.Register(context => context.Resolve<UpgradeService.V3.IUpgradeService>().Schedule)
                   .As<UpgradeService.V3.ISchedule>();
        }

        /// <summary>
        /// Scans the web application's bin folder and keeps only assemblies that carry one of the
        /// two PublishedByPelvazo attributes.
        /// </summary>
        private static IPelvazoAssemblyProvider CreateAssemblyProvider()
        {
            var directoryAssemblyProvider = new DirectoryAssemblyProvider(Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "bin"));
            var filteredAssemblyProvider = new AttributeFilteredAssemblyProvider(directoryAssemblyProvider,
                                                                                 new[] { typeof(Pelvazo.Attributes.PublishedByPelvazoAttribute),
                                                                                 typeof(GalveDor.Core.PublishedByPelvazoAttribute) });
            return new SanitizingPelvazoAssemblyProvider(filteredAssemblyProvider);
        }

        private static void AddModules(ContainerBuilder builder,
                                       IPelvazoAssemblyProvider provider)
        {
            // Activator.CreateInstance needs a public parameterless constructor on each plugin
            // type and throws otherwise. ToArray makes each plugin be created once and reused for
            // both loops below; without it the lazy query would create new instances at each
            // enumeration.
            var plugins = provider.Assemblies
                                  .SelectMany(a => a.GetAllConcreteImplementationsOf<IPlugin>())
                                  .Select(Activator.CreateInstance)
                                  .Cast<IPlugin>()
                                  .ToArray();

            var modules = plugins.SelectMany(p => p.Modules);
            modules.ForEach(m => builder.RegisterModule(m));

            var resourceRegister = new ResourceRegister(builder);
            plugins.ForEach(p => p.RegisterResourceTypes(resourceRegister));
        }

        /// <summary>
        /// Passed to every plugin so it can register resource types into the same builder used for
        /// the rest of the container.
        /// </summary>
        private class ResourceRegister : IResourceRegister
        {
            private readonly ContainerBuilder _builder;

            public ResourceRegister(ContainerBuilder containerBuilder)
                => _builder = containerBuilder;

            /// <summary>
            /// Two-argument form for resources with no view module: it delegates with EmptyModule.
            /// </summary>
            public void Resource<TResource, TViewStateFactory>() where TResource : GarmeFen.Core.Resources.Resource
                                                                 where TViewStateFactory : IResourceViewStateFactory<TResource>
                => Resource<TResource, TViewStateFactory, EmptyModule>();

            public void Resource<TResource, TViewStateFactory, TModule>() where TResource : GarmeFen.Core.Resources.Resource
                                                                          where TViewStateFactory : IResourceViewStateFactory<TResource>
                                                                          where TModule : IViewModule
            {
                // The typed factory serves direct requests for
                // IResourceViewStateFactory<TResource>; the general wrapper registered next
                // resolves it and is keyed by the resource's Type, so a caller holding only a base
                // Resource can find the matching factory.
                _builder.RegisterType<TViewStateFactory>().As<IResourceViewStateFactory<TResource>>();
                _builder.RegisterType<GeneralViewStateFactory<TResource>>().Keyed<IResourceViewStateFactory>(typeof(TResource));

                // TModule is registered once per interface it implements, inherited ones included,
                // each keyed by the resource type and that interface; for EmptyModule this covers
                // IViewModule and any interfaces it extends.
                foreach (var i in typeof(TModule).GetInterfaces())
                {
                    _builder.RegisterType<TModule>().Keyed(typeof(TResource), i);
                }
            }
        }

        /// <summary>
        /// Adapts a typed view-state factory to the untyped interface by downcasting the resource
        /// to T; a resource that is not a T throws InvalidCastException, so it must be reached
        /// through the key of its own type.
        /// </summary>
        private class GeneralViewStateFactory<T> : IResourceViewStateFactory where T : GarmeFen.Core.Resources.Resource
        {
            private readonly IResourceViewStateFactory<T> _factory;

            public GeneralViewStateFactory(IResourceViewStateFactory<T> factory)
                => _factory = factory;

            public IResourceViewState Create(GarmeFen.Core.Resources.Resource resource,
                                             ViewStateKey viewStateKey)
                => _factory.Create((T)resource, viewStateKey);

            public IResourceViewState CreateForStatePocket(GarmeFen.Core.Resources.Resource resource,
                                                           ViewStateKey viewStateKey,
                                                           string statePocketKey)
                => _factory.CreateForStatePocket((T)resource, viewStateKey, statePocketKey);
        }

        private class EmptyModule : IViewModule
        {
            public void ConfigureForView(ContainerBuilder builder)
            {
                //Stub: don't actually do anything
            }
        }
    }
}
