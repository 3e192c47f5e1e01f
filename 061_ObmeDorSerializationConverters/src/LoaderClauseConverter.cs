/*
 * Converts a loader clause, made of an id, a column name, an operator, a negation flag and a value
 * expression, to and from its serialized source clause. The operator and the value expression each
 * go through an injected converter, while the id, column name and flag are copied.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Converts <see cref="LoaderClause"/> instances to/from <see cref="SSourceClause"/> serialization instances.
/// </summary>
[SingleInstance(As = new[] { typeof(ILoaderClauseConverter) })]
public class LoaderClauseConverter : ReferenceTypeConverter<LoaderClause, SSourceClause>,
    ILoaderClauseConverter
{

    #region Private Fields
    // The value expression is converted as a whole by this converter; this class does not look at
    // which kind of expression it is.
    private readonly ILoaderClauseExpressionConverter _loaderClauseExpressionConverter;
    private readonly IOperatorTypeConverter _operatorTypeConverter;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="LoaderClauseConverter"/> class.
    /// </summary>
    public LoaderClauseConverter(ILoaderClauseExpressionConverter loaderClauseExpressionConverter, IOperatorTypeConverter operatorTypeConverter)
    {
        _loaderClauseExpressionConverter = loaderClauseExpressionConverter;
        _operatorTypeConverter = operatorTypeConverter;
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToSerializationModelWhenNotNull"/>
    protected override SSourceClause ToSerializationModelWhenNotNull(LoaderClause domainModel)
    {
        // The domain Not flag is stored as Negate.
        return new SSourceClause
        {
            Id = domainModel.Id,
            ColumnName = domainModel.ColumnName,
            Negate = domainModel.Not,
            Operator = _operatorTypeConverter.ToSerializationModel(domainModel.Operator),
            Expression = _loaderClauseExpressionConverter.ToSerializationModel(domainModel.ValueExpression)
        };
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToDomainModelWhenNotNull"/>
    protected override LoaderClause ToDomainModelWhenNotNull(SSourceClause serializationModel)
    {
        // Id is passed to the constructor while the other parts are set afterwards through the
        // object initializer, so they must stay settable; Negate comes back as Not.
        return new LoaderClause(serializationModel.Id)
        {
            ColumnName = serializationModel.ColumnName,
            Not = serializationModel.Negate,
            Operator = _operatorTypeConverter.ToDomainModel(serializationModel.Operator),
            ValueExpression = _loaderClauseExpressionConverter.ToDomainModel(serializationModel.Expression)
        };
    }
}
