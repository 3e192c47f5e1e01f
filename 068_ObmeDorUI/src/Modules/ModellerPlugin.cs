/*
 * Plugin entry point that supplies the modeller's dependency-injection modules and registers its
 * resource types. Modules yields a fixed sequence of module instances. RegisterResourceTypes pairs
 * each resource type with a view-state factory and a view module. Most resources go through
 * RegisterModellerResource, which fixes the factory to ModellerResourceViewStateFactory. The
 * solution and common pipeline resources use the generic ResourceViewStateFactory, while model
 * roles and models use their own dedicated factories.
 */
using System.Collections.Generic;
using Pelvazo.DependencyInjection;
using ObmeDor.CubeModelBuilders;
using ObmeDor.Core;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.View;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules
{
    public class ModellerPlugin : IPlugin
    {
        /// <summary>
        /// Each enumeration creates new module instances and yields them in the order listed.
        /// </summary>
        public IEnumerable<Module> Modules
        {
            get
            {
                yield return new ModellerCoreModule();
                yield return new PipelineFactoryModule();
                yield return new UI.Modules.ModellerModule();
                yield return new ModelResourceModule();
                yield return new PipelineModule();
                yield return new ModelRoleModule();
                yield return new MicrosoftModelServerModule();
                yield return new DataSourceModule();
                yield return new SummaryModule();
                yield return new CubeModelBuildersModule();
                yield return new ObmeDor.AnalyticEngine.AnalysisServices.AnalysisServicesCubeGenerationModule();
                yield return new CommonPipelineDefinitionModule();
            }
		}

        public void RegisterResourceTypes(IResourceRegister register)
        {
            RegisterModellerResource<PipelineResource, PipelineModule>(register);
            RegisterModellerResource<MicrosoftModelServerResource, MicrosoftModelServerModule>(register);
            RegisterModellerResource<DataSourceResource, DataSourceModule>(register);
            RegisterModellerResource<ModelWizardResource, ModelWizardModule>(register);

            // The solution resource has no view module of its own, so DummyViewModule only
            // registers SolutionResourceView as its view info.
            register.Resource<SolutionResource, ResourceViewStateFactory<SolutionResource>, DummyViewModule<SolutionResourceView>>();
            register.Resource<CommonPipelineDefinitionResource, ResourceViewStateFactory<CommonPipelineDefinitionResource>, CommonPipelineDefinitionModule>();
            register.Resource<ModelRoleResource, ModelRoleResourceViewStateFactory, ModelRoleModule>();
            register.Resource<ModelResource, ModelResourceViewStateFactory, ModelResourceModule>();

            RegisterModellerResource<ProcessScriptResource, ProcessScriptModule>(register);
            // Solution folders and the merges inside them: their view modules register the views.
            RegisterModellerResource<SolutionFolderResource, SolutionFolderResourceModule>(register);
            RegisterModellerResource<MergeResource, MergeResourceModule>(register);
		}

        /// <summary>
        /// The constraints require a Resource type and an IViewModule type, and every resource
        /// registered here shares ModellerResourceViewStateFactory.
        /// </summary>
        private static void RegisterModellerResource<TResource, TResourceViewModule>(IResourceRegister register)
            where TResource : GarmeFen.Core.Resources.Resource
            where TResourceViewModule : IViewModule
        {
            register.Resource<TResource, ModellerResourceViewStateFactory<TResource>, TResourceViewModule>();
        }

        /// <summary>
        /// Minimal view module whose only registration maps TViewInfo to IResourceViewInfo for the
        /// view's container.
        /// </summary>
        private class DummyViewModule<TViewInfo> : IViewModule
            where TViewInfo : IResourceViewInfo
        {
            public void ConfigureForView(ContainerBuilder builder)
            {
                builder.RegisterType<TViewInfo>().As<IResourceViewInfo>();
            }
        }
    }
}
