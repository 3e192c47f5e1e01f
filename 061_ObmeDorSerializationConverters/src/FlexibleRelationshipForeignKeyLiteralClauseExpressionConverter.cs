/*
 * Maps a flexible-relationship foreign-key literal clause expression to and from its serialized
 * literal column form by copying the single Value across in each direction. No other converters
 * take part, and the attribute registers one shared instance under the interface it implements.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Converts <see cref="FlexibleRelationshipForeignKeyLiteralClauseExpression"/> instances to/from <see cref="SLiteralColumnClauseExpression"/> serialization instances.
/// </summary>
[SingleInstance(As = new[] { typeof(IFlexibleRelationshipForeignKeyLiteralClauseExpressionConverter) })]
public class FlexibleRelationshipForeignKeyLiteralClauseExpressionConverter : ReferenceTypeConverter<FlexibleRelationshipForeignKeyLiteralClauseExpression, SLiteralColumnClauseExpression>,
    IFlexibleRelationshipForeignKeyLiteralClauseExpressionConverter
{

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToSerializationModelWhenNotNull"/>
    protected override SLiteralColumnClauseExpression ToSerializationModelWhenNotNull(FlexibleRelationshipForeignKeyLiteralClauseExpression domainModel)
    {
        // Value is copied with no conversion or check, so the serialized literal holds exactly the
        // domain value.
        return new SLiteralColumnClauseExpression { Value = domainModel.Value };
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToDomainModelWhenNotNull"/>
    protected override FlexibleRelationshipForeignKeyLiteralClauseExpression ToDomainModelWhenNotNull(SLiteralColumnClauseExpression serializationModel)
    {
        // The serialized Value goes straight to the domain constructor; any check on it is made
        // there, not here.
        return new FlexibleRelationshipForeignKeyLiteralClauseExpression(serializationModel.Value);
    }
}
