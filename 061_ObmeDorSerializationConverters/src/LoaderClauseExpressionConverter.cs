/*
 * Converts loader filter clause expressions between the domain model and the serialization model,
 * in both directions. Each direction matches on the expression's kind: column, literal or
 * parameter. It hands the value to the converter for that kind. The class only dispatches and does
 * no conversion of its own.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Registered with Autofac as one shared instance under ILoaderClauseExpressionConverter, so
    /// every caller uses the same three sub-converters set in the constructor.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(ILoaderClauseExpressionConverter) })]
    public class LoaderClauseExpressionConverter :
        ReferenceTypeConverter<ILoaderClauseExpression, SSourceClauseExpression>,
        ILoaderClauseExpressionConverter
    {
        private LiteralLoaderClauseExpressionConverter literalClauseExpressionConverter;
        private ColumnLoaderClauseExpressionConverter columnClauseExpressionConverter;
        private ParameterLoaderClauseExpressionConverter parameterClauseExpressionConverter;

        public LoaderClauseExpressionConverter(
            LiteralLoaderClauseExpressionConverter literalClauseExpressionConverter,
            ColumnLoaderClauseExpressionConverter columnClauseExpressionConverter,
            ParameterLoaderClauseExpressionConverter parameterClauseExpressionConverter
            )
        {
            this.literalClauseExpressionConverter = literalClauseExpressionConverter;
            this.columnClauseExpressionConverter = columnClauseExpressionConverter;
            this.parameterClauseExpressionConverter = parameterClauseExpressionConverter;
        }

        protected override SSourceClauseExpression ToSerializationModelWhenNotNull(ILoaderClauseExpression domainModel)
        {
            // The three lambdas are passed by position in column, literal, parameter order, so
            // each one must stay in the slot Match expects for that kind.
            return domainModel.Match<SSourceClauseExpression>(
                column =>
                {
                    return columnClauseExpressionConverter.ToSerializationModel(column);
                },
                literal =>
                {
                    return literalClauseExpressionConverter.ToSerializationModel(literal);
                },
                parameter =>
                {
                    return parameterClauseExpressionConverter.ToSerializationModel(parameter);
                }
            );
        }

        protected override ILoaderClauseExpression ToDomainModelWhenNotNull(SSourceClauseExpression serializationModel)
        {
            // The serialization side uses the same column, literal, parameter order as the domain
            // side, so both directions stay symmetric.
            return serializationModel.Match<ILoaderClauseExpression>(
                column =>
                {
                    return columnClauseExpressionConverter.ToDomainModel(column);
                },
                literal =>
                {
                    return literalClauseExpressionConverter.ToDomainModel(literal);
                },
                parameter =>
                {
                    return parameterClauseExpressionConverter.ToDomainModel(parameter);
                }
            );
        }
    }
}
