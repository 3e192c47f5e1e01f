/*
 * Maps the literal-value clause of a flexible relationship primary key to and from
 * SLiteralColumnClauseExpression, the same serialized shape the filter literal converter writes.
 * Value is copied unchanged in each direction.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IFlexibleRelationshipPrimaryKeyLiteralClauseExpressionConverter) })]
    public class FlexibleRelationshipPrimaryKeyLiteralClauseExpressionConverter : ReferenceTypeConverter<FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState, SLiteralColumnClauseExpression>, IFlexibleRelationshipPrimaryKeyLiteralClauseExpressionConverter
    {
        protected override SLiteralColumnClauseExpression ToSerializationModelWhenNotNull(
          FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState domainModel)
        {
            return new SLiteralColumnClauseExpression()
            {
                Value = domainModel.Value
            };
        }

        protected override FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState ToDomainModelWhenNotNull(
          SLiteralColumnClauseExpression serializationModel)
        {
            // The domain state takes the value through its constructor; the serialized Value is
            // passed on with no conversion or check.
            return new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(serializationModel.Value);
        }
    }
}
