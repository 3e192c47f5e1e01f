/*
 * Round-trips a model state through ModelJsonDataSerializer and compares id, display name,
 * database name, description, culture, semantic layer type and the deploy-calculations flag. The
 * static encryption key provider is set before serializing.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModelResourceSerializationTests
    {
        // What ModelResource stores as its JsonString (ModelJsonDataSerializer: 061's model converter, compressed JSON,
        // Base64) and reads back when the model is opened.
        [Fact]
        public void A_model_saved_and_loaded_through_its_resource_serializer_keeps_its_name_settings_and_id()
        {
            Pelvazo.Cryptography.EncryptionSettingsProvider.KeyProvider = new Pelvazo.Cryptography.BasicKeyProvider("test key");
            var model = new ModelState(new ModelName(new LocalizableString("Sales"), new DatabaseName("SalesDb")))
            {
                Description = new LocalizableString("Sales figures"),
                DefaultCultureName = "de",
                SemanticLayerType = SemanticLayerType.Multidimensional,
                DeployCalculations = new DeployCalculations(true),
            };

            var serializer = ModelJsonDataSerializer.Instance;
            // The serialized string is fed straight back in, so this proves the two directions
            // agree with each other, not any stored format.
            var loaded = serializer.Deserialize(serializer.Serialize(model));

            // Equal ids show the id is stored, not generated again on load.
            Assert.Equal(model.Id, loaded.Id);
            Assert.Equal("Sales", loaded.Name.Display.DefaultCultureValue);
            Assert.Equal("SalesDb", loaded.Name.Database.Value);
            Assert.Equal("Sales figures", loaded.Description.DefaultCultureValue);
            Assert.Equal("de", loaded.DefaultCultureName);
            Assert.Equal(SemanticLayerType.Multidimensional, loaded.SemanticLayerType);
            Assert.True(loaded.DeployCalculations.Value);
        }
    }
}
