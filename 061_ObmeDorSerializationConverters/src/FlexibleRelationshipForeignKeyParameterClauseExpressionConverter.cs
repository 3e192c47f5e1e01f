/*
 * Maps a flexible-relationship foreign-key parameter clause to and from the shared parameter
 * clause serialization shape, carrying only the parameter name across, so a round trip keeps the
 * name and nothing else.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;

using ObmeDor.SerializationModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using Pelvazo.Primitives;

[SingleInstance(As = new[] { typeof (IFlexibleRelationshipForeignKeyParameterClauseExpressionConverter) })]
public class FlexibleRelationshipForeignKeyParameterClauseExpressionConverter : ReferenceTypeConverter<FlexibleRelationshipForeignKeyParameterClauseExpression, SParameterClauseExpression>, IFlexibleRelationshipForeignKeyParameterClauseExpressionConverter {
    protected override SParameterClauseExpression ToSerializationModelWhenNotNull (FlexibleRelationshipForeignKeyParameterClauseExpression domainModel) {
        return new SParameterClauseExpression { Name = domainModel.Name };
    }

    protected override FlexibleRelationshipForeignKeyParameterClauseExpression ToDomainModelWhenNotNull (SParameterClauseExpression serializationModel) {
        // The stored name string is wrapped in a ParameterName before the clause is built, so
        // loading depends on that type accepting the saved text.
        return new FlexibleRelationshipForeignKeyParameterClauseExpression (new ParameterName (serializationModel.Name)); 
    }
}
