/*
 * Converts Tableau published mappings between the domain model and the serialization model, while
 * the base class does the JSON step. Both directions go through a single converter resolved from
 * SerializationContainer.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Resources.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Tableau;

namespace ObmeDor.UI.Resources.Serialization
{
    public class TableauPublishedMappingsJsonDataSerializer : SerializationModelJsonDataSerializer<ITableauPublishedMappings, STableauPublishedMappings>
    {
        /// <summary>
        /// The constructor is private, so every user shares this one instance.
        /// </summary>
        public static readonly TableauPublishedMappingsJsonDataSerializer Instance = new TableauPublishedMappingsJsonDataSerializer();

        private readonly TableauPublishedMappingsConverter _converter;

        private TableauPublishedMappingsJsonDataSerializer()
        {
            // Resolved once, when Instance is created, so SerializationContainer must be ready
            // before this class is first used.
            _converter = ((IComponentContext)SerializationContainer.Container).Resolve<TableauPublishedMappingsConverter>();
        }

        protected override STableauPublishedMappings ConvertToSerializationModel(ITableauPublishedMappings data)
        {
            return _converter.ToSerializationModel(data);
        }

        protected override ITableauPublishedMappings ConvertToDomainModel(STableauPublishedMappings settings)
        {
            return _converter.ToDomainModel(settings);
        }
    }
}
