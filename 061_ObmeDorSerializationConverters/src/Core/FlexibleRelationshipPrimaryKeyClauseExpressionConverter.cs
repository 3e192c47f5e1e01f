/*
 * Converts the clause expressions of a flexible relationship's primary key between the domain type
 * IFlexibleRelationshipPrimaryKeyClauseExpressionState and SClauseExpression. Match picks the
 * column, literal or parameter case, and the matching injected converter produces the result. No
 * state changes after construction, so the single shared Autofac instance can be reused across
 * calls.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    /// <summary>
    /// Registered once and exposed through
    /// IFlexibleRelationshipPrimaryKeyClauseExpressionConverter, the type that callers resolve.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFlexibleRelationshipPrimaryKeyClauseExpressionConverter) })]
    public class FlexibleRelationshipPrimaryKeyClauseExpressionConverter : ReferenceTypeConverter<IFlexibleRelationshipPrimaryKeyClauseExpressionState, SClauseExpression>, IFlexibleRelationshipPrimaryKeyClauseExpressionConverter
    {
        // Each field serves one case. The primary-key column converter is a different type from
        // the foreign-key one, so the two key sides convert columns separately even though they
        // share a serialized shape.
        private readonly IFlexibleRelationshipPrimaryKeyLiteralClauseExpressionConverter _literalClauseExpressionConverter;
        private readonly IFlexibleRelationshipPrimaryKeyColumnClauseExpressionConverter _primaryKeyColumnClauseExpressionConverter;
        private readonly IFlexibleRelationshipPrimaryKeyParameterClauseExpressionConverter _parameterClauseExpressionConverter;

        public FlexibleRelationshipPrimaryKeyClauseExpressionConverter(IFlexibleRelationshipPrimaryKeyLiteralClauseExpressionConverter literalClauseExpressionConverter,
                                                                       IFlexibleRelationshipPrimaryKeyColumnClauseExpressionConverter primaryKeyColumnClauseExpressionConverter,
                                                                       IFlexibleRelationshipPrimaryKeyParameterClauseExpressionConverter parameterClauseExpressionConverter)
        {
            _literalClauseExpressionConverter = literalClauseExpressionConverter;
            _primaryKeyColumnClauseExpressionConverter = primaryKeyColumnClauseExpressionConverter;
            _parameterClauseExpressionConverter = parameterClauseExpressionConverter;
        }

        protected override SClauseExpression ToSerializationModelWhenNotNull(IFlexibleRelationshipPrimaryKeyClauseExpressionState domainModel)
        {
            // Both this method and the one below pass the branches by position in the order
            // column, literal, parameter, which must match Match's own parameter order.
            return domainModel.Match<SClauseExpression>
            (
                column => _primaryKeyColumnClauseExpressionConverter.ToSerializationModel(column),
                literal => _literalClauseExpressionConverter.ToSerializationModel(literal),
                parameter => _parameterClauseExpressionConverter.ToSerializationModel(parameter)
            );
        }

        protected override IFlexibleRelationshipPrimaryKeyClauseExpressionState ToDomainModelWhenNotNull(SClauseExpression serializationModel)
        {
            // The serialized value's Match picks the case here. The result is the state interface,
            // not a plain expression interface.
            return serializationModel.Match<IFlexibleRelationshipPrimaryKeyClauseExpressionState>
            (
                column => _primaryKeyColumnClauseExpressionConverter.ToDomainModel(column),
                literal => _literalClauseExpressionConverter.ToDomainModel(literal),
                parameter => _parameterClauseExpressionConverter.ToDomainModel(parameter)
            );
        }
    }
}
