/*
 * Converts a single SourceDimension to and from SSourceDimension. The name, display name, id,
 * dimension type and enabled flag are copied directly. The CreatedPipeline reference is delegated
 * to the injected pipeline-reference converter in both directions.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Registered without its interfaces, so it resolves only as this concrete type.
    /// KnownSourceDimensionsConverter depends on it that way.
    /// </summary>
    [SingleInstance(AsImplementedInterfaces = false)]
    public class SourceDimensionConverter
        : ReferenceTypeConverter<SourceDimension, SSourceDimension>
    {
        private readonly IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter;

        public SourceDimensionConverter(IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter)
        {
            this.persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
        }

        protected override SSourceDimension ToSerializationModelWhenNotNull(SourceDimension domainModel)
        {
            return new SSourceDimension
            {
                Name = domainModel.Name,
                DisplayName = domainModel.DisplayName,
                Id = domainModel.Id,
                DimensionType = domainModel.DimensionType,
                IsEnabled = domainModel.IsEnabled,
                CreatedPipeline = persistedPipelineReferenceConverter.ToSerializationModel(domainModel.CreatedPipeline),
            };
        }

        /// <summary>
        /// Constructor arguments are positional and follow the same order as the properties written
        /// when serializing. Name and DisplayName sit side by side, so if they share a type, a swap
        /// would still compile.
        /// </summary>
        protected override SourceDimension ToDomainModelWhenNotNull(SSourceDimension serializationModel)
        {
            return new SourceDimension(
                serializationModel.Name,
                serializationModel.DisplayName,
                serializationModel.Id,
                serializationModel.DimensionType,
                serializationModel.IsEnabled,
                persistedPipelineReferenceConverter.ToDomainModel(serializationModel.CreatedPipeline));
        }
    }
}
