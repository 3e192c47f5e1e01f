/*
 * Converts filter clause expressions between the domain model and the serialization model
 * SClauseExpression, in both directions. Neither direction maps any fields itself. Match sends
 * each case of the expression (column, literal or parameter) to one of three injected case
 * converters, and that converter builds the result.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    /// <summary>
    /// Autofac registers one shared instance under IFilterClauseExpressionConverter. The converter
    /// keeps no state beyond the readonly converters set in the constructor.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFilterClauseExpressionConverter) })]
    public class FilterClauseExpressionConverter : ReferenceTypeConverter<IFilterClauseExpression, SClauseExpression>, IFilterClauseExpressionConverter
    {
        private readonly IFilterColumnClauseExpressionConverter _columnClauseExpressionConverter;
        private readonly IFilterLiteralClauseExpressionConverter _literalClauseExpressionConverter;
        private readonly IFilterParameterClauseExpressionConverter _parameterClauseExpressionConverter;

        public FilterClauseExpressionConverter(IFilterColumnClauseExpressionConverter columnClauseExpressionConverter, 
                                               IFilterLiteralClauseExpressionConverter literalClauseExpressionConverter,
                                               IFilterParameterClauseExpressionConverter parameterClauseExpressionConverter)
        {
            _columnClauseExpressionConverter = columnClauseExpressionConverter;
            _literalClauseExpressionConverter = literalClauseExpressionConverter;
            _parameterClauseExpressionConverter = parameterClauseExpressionConverter;
        }

        protected override SClauseExpression ToSerializationModelWhenNotNull(IFilterClauseExpression domainModel)
        {
            // Match runs only the lambda for the case the expression holds. The type argument
            // fixes the result to SClauseExpression, so every branch widens to the common
            // serialized type.
            return domainModel.Match<SClauseExpression>
            (
                column => _columnClauseExpressionConverter.ToSerializationModel(column),
                literal => _literalClauseExpressionConverter.ToSerializationModel(literal),
                parameter => _parameterClauseExpressionConverter.ToSerializationModel(parameter)
            );
        }

        protected override IFilterClauseExpression ToDomainModelWhenNotNull(SClauseExpression serializationModel)
        {
            // This branch list mirrors the one above. Keeping the two in step is what lets a value
            // written by one method be read back by the other.
            return serializationModel.Match<IFilterClauseExpression>
            (
                column => _columnClauseExpressionConverter.ToDomainModel(column),
                literal => _literalClauseExpressionConverter.ToDomainModel(literal),
                parameter => _parameterClauseExpressionConverter.ToDomainModel(parameter)
            );
        }
    }
}
