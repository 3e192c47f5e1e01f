/*
 * Maps a loader clause's literal expression to and from its serialized literal source form by
 * copying Value in each direction. The attribute sets AsImplementedInterfaces to false, so, unlike
 * the other converters here, it is not registered under any interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Converts <see cref="LiteralLoaderClauseExpression"/> instances to/from <see cref="SLiteralSourceClauseExpression"/> serialization instances.
/// </summary>
[SingleInstance(AsImplementedInterfaces = false)]
public class LiteralLoaderClauseExpressionConverter : ReferenceTypeConverter<LiteralLoaderClauseExpression, SLiteralSourceClauseExpression>
{
    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToSerializationModelWhenNotNull"/>
    protected override SLiteralSourceClauseExpression ToSerializationModelWhenNotNull(LiteralLoaderClauseExpression domainModel)
    {
        return new SLiteralSourceClauseExpression { Value = domainModel.Value };
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToDomainModelWhenNotNull"/>
    protected override LiteralLoaderClauseExpression ToDomainModelWhenNotNull(SLiteralSourceClauseExpression serializationModel)
    {
        // Value goes straight to the constructor with no check here.
        return new LiteralLoaderClauseExpression(serializationModel.Value);
    }
}
