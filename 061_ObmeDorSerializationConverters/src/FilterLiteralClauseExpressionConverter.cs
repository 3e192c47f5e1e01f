/*
 * Maps a filter clause holding a literal value to and from SLiteralColumnClauseExpression. Value
 * is copied unchanged in each direction and no other converter is involved, so a round trip gives
 * back the same value.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IFilterLiteralClauseExpressionConverter) })]
    public class FilterLiteralClauseExpressionConverter : ReferenceTypeConverter<FilterLiteralClauseExpression, SLiteralColumnClauseExpression>, IFilterLiteralClauseExpressionConverter
    {
        protected override SLiteralColumnClauseExpression ToSerializationModelWhenNotNull(
          FilterLiteralClauseExpression domainModel)
        {
            return new SLiteralColumnClauseExpression()
            {
                Value = domainModel.Value
            };
        }

        protected override FilterLiteralClauseExpression ToDomainModelWhenNotNull(
          SLiteralColumnClauseExpression serializationModel)
        {
            // The serialized Value is handed to the constructor as is, with no check for null or
            // type.
            return new FilterLiteralClauseExpression(serializationModel.Value);
        }
    }
}
