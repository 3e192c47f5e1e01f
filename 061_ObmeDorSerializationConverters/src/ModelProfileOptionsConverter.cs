/*
 * Copies the single UseProcessedDataIfAvailable flag of the model profile options between
 * ModelProfileOptions and SModelProfileOptions; no other converter is involved.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IModelProfileOptionsConverter) })]
    public class ModelProfileOptionsConverter : ReferenceTypeConverter<ModelProfileOptions, SModelProfileOptions>, IModelProfileOptionsConverter
    {
        protected override SModelProfileOptions ToSerializationModelWhenNotNull(
          ModelProfileOptions domainModel)
        {
            return new SModelProfileOptions()
            {
                UseProcessedDataIfAvailable = domainModel.UseProcessedDataIfAvailable
            };
        }

        protected override ModelProfileOptions ToDomainModelWhenNotNull(
          SModelProfileOptions serializationModel)
        {
            // A new instance is built and only this flag is set, so any other member keeps its
            // constructor default.
            return new ModelProfileOptions()
            {
                UseProcessedDataIfAvailable = serializationModel.UseProcessedDataIfAvailable
            };
        }
    }
}
