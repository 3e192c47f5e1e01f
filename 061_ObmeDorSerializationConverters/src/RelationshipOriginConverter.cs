/*
 * Maps a relationship origin value to its serialization counterpart and back, using ConvertByText
 * in each direction. The class holds no state and has no base converter, so it adds no handling of
 * its own around that helper.
 */
using Autofac;
using Pelvazo.Collections;
using ObmeDor.Core.Relational.Profiling;
using Autofac.AttributeExtensions;
using SModel = ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IRelationshipOriginConverter) })]
    public class RelationshipOriginConverter : IRelationshipOriginConverter
    {
        public SModel.SRelationshipOrigin ToSerializationModel(RelationshipOrigin domainModel)
            => domainModel.ConvertByText<RelationshipOrigin, SModel.SRelationshipOrigin>();

        public RelationshipOrigin ToDomainModel(SModel.SRelationshipOrigin serializationModel)
            => serializationModel.ConvertByText<SModel.SRelationshipOrigin, RelationshipOrigin>();
    }
}
