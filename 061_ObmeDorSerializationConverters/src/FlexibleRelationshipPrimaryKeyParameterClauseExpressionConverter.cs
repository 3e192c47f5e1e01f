/*
 * Maps the parameter clause of a flexible relationship primary key to and from
 * SParameterClauseExpression, the same serialized shape the filter parameter converter uses. Only
 * the parameter name survives serialization.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IFlexibleRelationshipPrimaryKeyParameterClauseExpressionConverter) })]
    public class FlexibleRelationshipPrimaryKeyParameterClauseExpressionConverter : ReferenceTypeConverter<FlexibleRelationshipPrimaryKeyParameterClauseExpressionState, SParameterClauseExpression>, IFlexibleRelationshipPrimaryKeyParameterClauseExpressionConverter
    {
        protected override SParameterClauseExpression ToSerializationModelWhenNotNull(
          FlexibleRelationshipPrimaryKeyParameterClauseExpressionState domainModel)
        {
            // The explicit cast turns the domain ParameterName into the string that is stored.
            return new SParameterClauseExpression()
            {
                Name = (string)domainModel.Name
            };
        }

        protected override FlexibleRelationshipPrimaryKeyParameterClauseExpressionState ToDomainModelWhenNotNull(
          SParameterClauseExpression serializationModel)
        {
            // The stored string is wrapped in a new ParameterName before the state is built, so
            // nothing but the name's text is carried back.
            return new FlexibleRelationshipPrimaryKeyParameterClauseExpressionState(new ParameterName(serializationModel.Name));
        }
    }
}
