/*
 * Converts a pipeline definition between its domain state and its serialization model, through a
 * single shared instance. The private constructor resolves the converter from the serialization
 * container once. Each override then passes one direction of the conversion to that converter, so
 * the container must be able to build the converter by the time the class is first used.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.DependencyInjection;
using ObmeDor.SerializationModel;
using ObmeDor.Core.DomainModel.CommonDataModel;
using GarmeFen.Core.Cultures;
using ObmeDor.UI.Resources.Serialization.Converters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Persistence;
using Pelvazo.Reflection.Assemblies;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Converter to change a <see cref="CommonPipelineDefinitionResource"/> to and from its serialized format
    /// </summary>
    public class CommonPipelineDefinitionJsonDataSerializer : SerializationModelJsonDataSerializer<ICommonPipelineDefinitionState, SCommonPipelineDefinition>
    {
        /// <summary>
        /// Static instance of the serializer
        /// </summary>
        public static readonly CommonPipelineDefinitionJsonDataSerializer Instance = new CommonPipelineDefinitionJsonDataSerializer();
        private readonly CommonPipelineDefinitionConverter _converter;
        private CommonPipelineDefinitionJsonDataSerializer()
        {
            // The converter is resolved when the static instance is created, so any resolution
            // failure shows up then rather than on each conversion.
            _converter = SerializationContainer.Container.Resolve<CommonPipelineDefinitionConverter>();
        }

        /// <inheritdoc/>
        protected override SCommonPipelineDefinition ConvertToSerializationModel(ICommonPipelineDefinitionState data) => _converter.ToSerializationModel(data);

        /// <inheritdoc/>
        protected override ICommonPipelineDefinitionState ConvertToDomainModel(SCommonPipelineDefinition settings) => _converter.ToDomainModel(settings);
    }
}
