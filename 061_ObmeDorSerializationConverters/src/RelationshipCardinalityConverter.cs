/*
 * Maps a nullable relationship cardinality between its domain and serialization enums in both
 * directions. Null stays null, and any value goes through ConvertByText.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// This converter implements its interface directly with nullable enum signatures instead of
    /// deriving from ReferenceTypeConverter, so each method writes out its own null check.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRelationshipCardinalityConverter) })]
    public class RelationshipCardinalityConverter : IRelationshipCardinalityConverter
    {
        public SRelationshipCardinality? ToSerializationModel(RelationshipCardinality? domainModel)
        {
            return !domainModel.HasValue
                ? (SRelationshipCardinality?) null
                : domainModel.Value.ConvertByText<RelationshipCardinality, SRelationshipCardinality>();
        }

        public RelationshipCardinality? ToDomainModel(SRelationshipCardinality? serializationModel)
        {
            return !serializationModel.HasValue
                ? (RelationshipCardinality?) null
                : serializationModel.Value.ConvertByText<SRelationshipCardinality, RelationshipCardinality>();
        }
    }
}
