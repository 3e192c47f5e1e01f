/*
 * Converts a relationship mapping between the domain ICubeRelationshipMapping and the
 * serialization SPipelineRelationshipMapping. The foreign key is handled as a local column
 * reference and the primary key as a remote one, each through its own injected converter. The
 * original source column mapping goes through a third converter, and only Id is copied as is.
 */
using Autofac;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IRelationshipMappingConverter) })]
    public class RelationshipMappingConverter : ReferenceTypeConverter<ICubeRelationshipMapping, SPipelineRelationshipMapping>, IRelationshipMappingConverter
    {
        private readonly IRemoteColumnReferenceConverter remoteColumnReferenceConverter;
        private readonly ILocalColumnReferenceConverter localColumnReferenceConverter;
        private readonly Core.ISourceColumnMappingConverter sourceColumnMappingConverter;

        public RelationshipMappingConverter(IRemoteColumnReferenceConverter remoteColumnReferenceConverter
                                          , ILocalColumnReferenceConverter localColumnReferenceConverter
                                          , ObmeDor.Serialization.Converters.Core.ISourceColumnMappingConverter sourceColumnMappingConverter)
        {
            this.remoteColumnReferenceConverter = remoteColumnReferenceConverter;
            this.localColumnReferenceConverter = localColumnReferenceConverter;
            this.sourceColumnMappingConverter = sourceColumnMappingConverter;
        }

        // The domain OriginalSourceColumnMapping is stored under the serialization name
        // OriginalSourceMapping, so the two sides must be kept paired by hand.
        protected override SPipelineRelationshipMapping ToSerializationModelWhenNotNull(ICubeRelationshipMapping domainModel)
            => new SPipelineRelationshipMapping
            {
                ForeignKey = localColumnReferenceConverter.ToSerializationModel(domainModel.ForeignKey),
                PrimaryKey = remoteColumnReferenceConverter.ToSerializationModel(domainModel.PrimaryKey),
                Id = domainModel.Id,
                OriginalSourceMapping = sourceColumnMappingConverter.ToSerializationModel(domainModel.OriginalSourceColumnMapping),
            };

        // RelationshipMapping receives its parts positionally in the order foreign key, primary
        // key, Id, source mapping. This matches the named properties used when serializing, and
        // the order must stay aligned with that constructor.
        protected override ICubeRelationshipMapping ToDomainModelWhenNotNull(SPipelineRelationshipMapping serializationModel)
            => new RelationshipMapping(localColumnReferenceConverter.ToDomainModel(serializationModel.ForeignKey),
                                       remoteColumnReferenceConverter.ToDomainModel(serializationModel.PrimaryKey),
                                       serializationModel.Id,
                                       sourceColumnMappingConverter.ToDomainModel(serializationModel.OriginalSourceMapping));
    }
}
