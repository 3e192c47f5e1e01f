/*
 * Maps a filter clause that refers to a named parameter to and from SParameterClauseExpression.
 * Only the parameter name is stored, as a plain string.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IFilterParameterClauseExpressionConverter) })]
    public class FilterParameterClauseExpressionConverter : ReferenceTypeConverter<FilterParameterClauseExpression, SParameterClauseExpression>, IFilterParameterClauseExpressionConverter
    {
        protected override SParameterClauseExpression ToSerializationModelWhenNotNull(
          FilterParameterClauseExpression domainModel)
        {
            // Name is a ParameterName on the domain side; the explicit cast produces the text that
            // is stored.
            return new SParameterClauseExpression()
            {
                Name = (string)domainModel.Name
            };
        }

        protected override FilterParameterClauseExpression ToDomainModelWhenNotNull(
          SParameterClauseExpression serializationModel)
        {
            // Reading back wraps the stored string in a new ParameterName, so a round trip
            // rebuilds the name from its text alone.
            return new FilterParameterClauseExpression(new ParameterName(serializationModel.Name));
        }
    }
}
