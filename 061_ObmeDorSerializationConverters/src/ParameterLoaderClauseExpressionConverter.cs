/*
 * Converts a parameter loader clause to a parameter source clause for serialization and back,
 * copying just the name; on load the string is wrapped in a ParameterName.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;

using ObmeDor.SerializationModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using Pelvazo.Primitives;

[SingleInstance (AsImplementedInterfaces = false)]
public class ParameterLoaderClauseExpressionConverter : ReferenceTypeConverter<ParameterLoaderClauseExpression, SParameterSourceClauseExpression> {
    /// <summary>
    /// No other member of the domain clause is read, so nothing besides the name is written by this
    /// converter.
    /// </summary>
    protected override SParameterSourceClauseExpression ToSerializationModelWhenNotNull (ParameterLoaderClauseExpression domainModel) {
        return new SParameterSourceClauseExpression { Name = domainModel.Name };
    }

    protected override ParameterLoaderClauseExpression ToDomainModelWhenNotNull (SParameterSourceClauseExpression serializationModel) {
        return new ParameterLoaderClauseExpression (new ParameterName (serializationModel.Name));
    }
}
