using System;
using System.Collections.Generic;
using System.Linq;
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

            var builder = new AutofacContainerBuilder();
            var assemblies = new ProductAssemblies();
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            builder.RegisterMaybe();
            // ModellerPlugin's modules in its order (its SummaryModule is still kept out of the build).
            foreach (var module in new Pelvazo.DependencyInjection.Module[] { new ModellerCoreModule(), new PipelineFactoryModule(), new ModellerModule(), new ModelResourceModule(), new PipelineModule(), new ModelRoleModule(), new MicrosoftModelServerModule(), new DataSourceModule(), new CubeModelBuildersModule(), new ObmeDor.AnalyticEngine.AnalysisServices.AnalysisServicesCubeGenerationModule(), new CommonPipelineDefinitionModule() })
                builder.RegisterModule(module);
            builder.RegisterInstance(model.Object).As<IReadOnlyModel>();
            builder.RegisterInstance(role.Object).As<IModelRole>();
            // The model's sub-resources and their tags come from the portal's resource service: here a model whose pipelines carry no module tags.
            builder.RegisterInstance(Mock.Of<IModelSubResourcePropertiesProvider>(p => p.Pipelines == new ResourceProperties[0])).As<IModelSubResourcePropertiesProvider>();
            builder.RegisterInstance(Mock.Of<IResourceTagsProvider>()).As<IResourceTagsProvider>();
            builder.RegisterType<ModelRoleTablesController>();

            var tables = builder.Build().Resolve<ModelRoleTablesController>().Load().Data;

            Assert.Equal(new[] { "Sales" }, tables.ToArray());
        }

        private class ProductAssemblies : IPelvazoAssemblyProvider
        {
            public IEnumerable<System.Reflection.Assembly> Assemblies => new[] { typeof(ModellerModule).Assembly, typeof(ModellerCoreModule).Assembly, typeof(CubeModelBuildersModule).Assembly, typeof(ResourceProperties).Assembly };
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
