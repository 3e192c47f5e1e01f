using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;
using ObmeDor.CubeModelBuilders;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Resources;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Modules;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModellerModuleContainerTests
    {
        // The portal registers the product's attributed classes and the plug-in's modules; a role view's
        // controller then resolves and lists the tables of the pipelines the role's schema names.
        [Fact]
        public void A_role_tables_controller_resolves_from_the_modeller_module_and_lists_the_roles_schema_tables()
        {
            var sales = Pipeline("Sales");
            var model = new Mock<IReadOnlyModel>();
            model.Setup(m => m.AllPipelines).Returns(new[] { sales, Pipeline("Customer") });
            var schema = new Mock<IModelRoleSchemaPermissions>();
            schema.Setup(s => s.Modules).Returns(Array.Empty<ModuleName>());
            schema.Setup(s => s.Pipelines).Returns(new[] { SchemaPipeline(sales) });
            var role = new Mock<IModelRole>();
            role.Setup(r => r.Permissions.SchemaPermissions).Returns(schema.Object);

            var builder = PluginContainer();
            builder.RegisterInstance(model.Object).As<IReadOnlyModel>();
            builder.RegisterInstance(role.Object).As<IModelRole>();
            // The model's sub-resources and their tags come from the portal's resource service: here a model whose pipelines carry no module tags.
            builder.RegisterInstance(Mock.Of<IModelSubResourcePropertiesProvider>(p => p.Pipelines == new ResourceProperties[0])).As<IModelSubResourcePropertiesProvider>();
            builder.RegisterInstance(Mock.Of<IResourceTagsProvider>()).As<IResourceTagsProvider>();
            builder.RegisterType<ModelRoleTablesController>();

            var tables = builder.Build().Resolve<ModelRoleTablesController>().Load().Data;

            Assert.Equal(new[] { "Sales" }, tables.ToArray());
        }

        // SummaryModule (one of ModellerPlugin's modules) registers the model's summary builder under the resource type, in a
        // scope its ModellerSummaryModule configures; the portal's innermost summary builder hands sub-resources on by type.
        [Fact]
        public async Task A_model_resources_summary_builder_resolves_from_the_plugins_summary_module_and_builds_the_summary()
        {
            ResourceTypeInfoManager.Instance = new AnyTypes();
            var builder = PluginContainer();
            builder.RegisterType<SwitchingResourceSummaryBuilder>().As<IAsyncResourceSummaryBuilder>();
            // The portal's resource-property rows and icons (its ContentUrlResolver) are the portal's own.
            builder.RegisterInstance(Mock.Of<IResourcePropertiesSummaryBuilder>()).As<IResourcePropertiesSummaryBuilder>();
            builder.RegisterInstance(Mock.Of<Pelvazo.Web.Core.Models.IResourceIconProvider>()).As<Pelvazo.Web.Core.Models.IResourceIconProvider>();
            // The host's zone list: Mono on Linux lists no Windows zone ids, so the model's zone is given as UTC.
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.ITimeZoneProvider>(t => t.GetTimeZoneInfo(It.IsAny<GarmeFen.Core.BclTimeZoneId>()) == new GarmeFen.Core.CommonTimeZone(TimeZoneInfo.Utc, NodaTime.DateTimeZone.Utc))).As<GarmeFen.Core.ITimeZoneProvider>();
            // The licence store is left unwritten (licence code): the portal's licensed features stand in unlicensed.
            builder.RegisterInstance(Mock.Of<GarmeFen.Licensing.ILicensedFeaturesProvider>()).As<GarmeFen.Licensing.ILicensedFeaturesProvider>();
            var model = new ModelResource { Name = new LocalizableString("Sales model"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
            var resources = new Mock<ISummaryResourceProvider>();
            resources.Setup(r => r.SearchDescendantResources(model.Id, It.IsAny<ISearchFilter[]>())).Returns(new Resource[0]);

            var summary = await builder.Build().ResolveKeyed<IAsyncResourceSummaryBuilder>(typeof(ModelResource))
                .Build(model, resources.Object, CancellationToken.None);

            var node = Assert.IsType<ResourceNode>(summary);
            Assert.Equal("Sales model", node.Name);
            Assert.Equal(new[] { ModelText.DataSources, ModelText.Pipelines, ModelText.ProcessConfigurations, ModelText.DatabaseScripts, ModelText.Roles, ModelText.CommonPipelineDefinitions, ModelText.ReportingCalculations, ModelText.Modules },
                node.Children.OfType<CategoryNode>().Select(c => c.Caption).ToArray());
        }

        // The portal's start: the product's attributed classes, its default registrations and the plug-in's modules.
        internal static AutofacContainerBuilder PluginContainer(params System.Reflection.Assembly[] moreProductAssemblies)
        {
            var builder = new AutofacContainerBuilder();
            var assemblies = new ProductAssemblies(moreProductAssemblies);
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            builder.RegisterMaybe();
            foreach (var module in new ModellerPlugin().Modules)
                builder.RegisterModule(module);
            return builder;
        }

        private class ProductAssemblies : IPelvazoAssemblyProvider
        {
            private readonly System.Reflection.Assembly[] more;
            public ProductAssemblies(System.Reflection.Assembly[] more) => this.more = more;
            public IEnumerable<System.Reflection.Assembly> Assemblies => new[] { typeof(ModellerModule).Assembly, typeof(ModellerCoreModule).Assembly, typeof(CubeModelBuildersModule).Assembly, typeof(ResourceProperties).Assembly, typeof(ResourceNode).Assembly }.Concat(more);
        }

        // Resource's constructor reads only the type's schema version.
        private class AnyTypes : IResourceTypeInfoManager
        {
            public IEnumerable<Type> ResourceTypes => new Type[0];
            public ResourceTypeInfo GetTypeInfo(Type type) => new NullResourceTypeInfo();
            public Type GetType(string resourceTypeName) => null;
            public ResourceTypeInfo GetTypeInfo(string resourceTypeName) => new NullResourceTypeInfo();
            public bool CanBeChildOf(Resource c, Resource p) => throw new NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, ResourceProperties p) => throw new NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, IEnumerable<ResourceProperties> p) => throw new NotSupportedException();
            public bool CanBeDescendantOf(string c, string p) => throw new NotSupportedException();
        }

        private static IPipeline Pipeline(string name)
        {
            var pipeline = new Mock<IPipeline>();
            pipeline.Setup(p => p.Id).Returns(DomainObjectId.New());
            pipeline.Setup(p => p.DerivedPipelineName).Returns(new PipelineName(new LocalizableString(name)));
            pipeline.Setup(p => p.CubeRelationships).Returns(new List<ICubeRelationship>());
            return pipeline.Object;
        }

        private static IModelRoleSchemaPipeline SchemaPipeline(IPipeline pipeline)
        {
            var reference = new Mock<IPipelineReference>();
            reference.Setup(r => r.Id).Returns(pipeline.Id);
            var schemaPipeline = new Mock<IModelRoleSchemaPipeline>();
            schemaPipeline.Setup(s => s.Pipeline).Returns(reference.Object);
            return schemaPipeline.Object;
        }
    }
}
