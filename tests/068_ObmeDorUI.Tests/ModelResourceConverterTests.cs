/*
 * Round-trips a model resource through its resource JSON model, using converters resolved from the
 * plug-in container. The path runs from domain to serialized form, through System.Text.Json with
 * the persistence options, back to the serialized model and then to the domain. Global state is
 * set first: the type-info manager and the encryption key provider. A user-directory mock lets an
 * owner id resolve back to the same User instance. The test then compares id, texts, state
 * settings, the module and the owner.
 */
using System.Linq;
using System.Text.Json;
using Autofac;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.Serialization;
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;
using Xunit;
using SerializedModelResource = ObmeDor.UI.Resources.SerializationModels.ModelResource;

namespace ObmeDor.UI.Tests
{
    public class ModelResourceConverterTests
    {
        // The resource JSON model of a model (what the portal's JSON download and the copilot read and write): the
        // converter is taken from the container as the plug-in registers it, the model is written with the
        // persistence JSON settings, read back and turned into a model resource again.
        [Fact]
        public void A_model_resource_written_as_its_json_model_and_read_back_keeps_its_name_state_modules_and_owners()
        {
            var typeInfos = new Mock<IResourceTypeInfoManager>();
            typeInfos.Setup(t => t.GetTypeInfo(It.IsAny<System.Type>())).Returns(new NullResourceTypeInfo());
            ResourceTypeInfoManager.Instance = typeInfos.Object;
            // The static key provider is replaced process-wide before any converter runs.
            Pelvazo.Cryptography.EncryptionSettingsProvider.KeyProvider = new Pelvazo.Cryptography.BasicKeyProvider("test key");
            var owner = new User("Ann", "ann@example.com", "ann-id", 1);
            var builder = ModellerModuleContainerTests.PluginContainer();
            // The directory returns the very owner instance for its id, which is what lets
            // Assert.Same pass after reading back.
            builder.RegisterInstance(Mock.Of<IUserDirectory>(d => d.GetUser("ann-id") == owner)).As<IUserDirectory>();
            var container = builder.Build();
            var model = new ModelResource
            {
                Name = new LocalizableString("Sales model"),
                Description = new LocalizableString("Sales figures"),
                Data = new ModelState(new ModelName(new LocalizableString("Sales"), new DatabaseName("SalesDb")))
                {
                    DefaultCultureName = "de",
                    SemanticLayerType = SemanticLayerType.Multidimensional,
                    DeployCalculations = new DeployCalculations(true),
                },
                Modules = [new ModelModuleInfo("Finance", "Ledger pipelines", dimensionBrowser: false, showInSolutionDeployment: true)],
            };
            model.AddModelOwner(owner);

            var serialized = container.Resolve<IDomainResourceConverter<ModelResource>>().ToSerialized(model);
            // Serializing with the runtime type writes the members of the concrete serialized
            // type, not only those of the declared type.
            var json = JsonSerializer.Serialize(serialized, serialized.GetType(), JsonSerializationOptions.ForPersistence);
            var read = JsonSerializer.Deserialize<SerializedModelResource>(json, JsonSerializationOptions.ForPersistence);
            var loaded = Assert.IsType<ModelResource>(container.Resolve<ISerializationResourceConverter<SerializedModelResource>>().ToDomain(read));

            Assert.Equal(model.Id, loaded.Id);
            Assert.Equal("Sales model", loaded.Name.DefaultCultureValue);
            Assert.Equal("Sales figures", loaded.Description.DefaultCultureValue);
            Assert.Equal(model.Data.Id, loaded.Data.Id);
            Assert.Equal("SalesDb", loaded.Data.Name.Database.Value);
            Assert.Equal("de", loaded.Data.DefaultCultureName);
            Assert.Equal(SemanticLayerType.Multidimensional, loaded.Data.SemanticLayerType);
            Assert.True(loaded.Data.DeployCalculations.Value);
            var module = Assert.Single(loaded.Modules);
            // One tuple compares all four module fields. The two flags hold different values, so
            // swapping them would fail the assert.
            Assert.Equal(("Finance", "Ledger pipelines", false, true), (module.Name, module.Description, module.DimensionBrowser, module.ShowInSolutionDeployment));
            Assert.Same(owner, loaded.ModelOwners.Single());
        }
    }
}
