/*
 * Converts KnownSourceDimensions to and from SKnownSourceDimensions. Each source dimension is
 * mapped through SourceDimensionConverter, and Metadata is carried across with no converter.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IKnownSourceDimensionsConverter) })]
    public class KnownSourceDimensionsConverter
        : ReferenceTypeConverter<KnownSourceDimensions, SKnownSourceDimensions>, IKnownSourceDimensionsConverter
    {
        // Typed as the concrete class because SourceDimensionConverter is registered without its
        // interfaces.
        private readonly SourceDimensionConverter sourceDimensionConverter;

        public KnownSourceDimensionsConverter(SourceDimensionConverter sourceDimensionConverter)
        {
            this.sourceDimensionConverter = sourceDimensionConverter;
        }

        // Select and ToList keep the dimensions in their original order. A null SourceDimensions
        // throws here.
        protected override SKnownSourceDimensions ToSerializationModelWhenNotNull(KnownSourceDimensions domainModel)
        {
            return new SKnownSourceDimensions
            {
                SourceDimensions = domainModel.SourceDimensions.Select(d => sourceDimensionConverter.ToSerializationModel(d)).ToList(),
                Metadata = domainModel.Metadata
            };
        }

        // Rebuilds the domain object from the converted dimensions plus the stored Metadata. A
        // null SourceDimensions list throws in Select.
        protected override KnownSourceDimensions ToDomainModelWhenNotNull(SKnownSourceDimensions serializationModel)
        {
            return new KnownSourceDimensions(
                serializationModel.SourceDimensions.Select(d => sourceDimensionConverter.ToDomainModel(d)).ToList(), serializationModel.Metadata);
        }
    }
}
