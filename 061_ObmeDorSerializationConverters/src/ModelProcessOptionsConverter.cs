/*
 * Converts model processing options, copying the two parallelism limits and the flag for skipping
 * offline data sources. The compatibility mode is stored as text and parsed back into a
 * System.Version.
 */
using System;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IModelProcessOptionsConverter) })]
    public class ModelProcessOptionsConverter :
        ReferenceTypeConverter<ModelProcessOptions, SModelProcessOptions>,
        IModelProcessOptionsConverter
    {
        protected override SModelProcessOptions ToSerializationModelWhenNotNull(ModelProcessOptions domainModel)
        {
            return new SModelProcessOptions
            {
                MaxParallelMaterializeResult = domainModel.MaxParallelMaterializeResult,
                MaxParallelMaterializeSource = domainModel.MaxParallelMaterializeSource,
                SkipOfflineDataSourcesWhenProcessing = domainModel.SkipOfflineDataSourcesWhenProcessing,
                CompatibilityMode = domainModel.CompatibilityMode.ToString(),
            };
        }

        protected override ModelProcessOptions ToDomainModelWhenNotNull(SModelProcessOptions serializationModel)
        {
            // Named arguments bind by name, so listing source before result here, unlike the
            // serialization side, still maps each limit correctly.
            return new ModelProcessOptions(
                MaxParallelMaterializeSource: serializationModel.MaxParallelMaterializeSource,
                MaxParallelMaterializeResult: serializationModel.MaxParallelMaterializeResult,
                SkipOfflineDataSourcesWhenProcessing: serializationModel.SkipOfflineDataSourcesWhenProcessing,
                CompatibilityMode: new Version(serializationModel.CompatibilityMode)
            );
        }
    }
}
