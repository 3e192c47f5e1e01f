/*
 * Reports an Error with code EmptyFromSqlLoaderExpression when the warehouse query loader's SQL
 * statement text fails the IsNotEmptyOrWhiteSpace check; no message arguments are supplied.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromWarehouseQueryLoaderHasExpressionValidationRule : IValidationRule
{
    private readonly IFromWarehouseQueryLoader _fromWqLoader;

    public FromWarehouseQueryLoaderHasExpressionValidationRule(IValidationContext validationContext,
        IFromWarehouseQueryLoader loader)
    {
        _fromWqLoader = loader;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.EmptyFromSqlLoaderExpression;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        // Passes when IsNotEmptyOrWhiteSpace from Pelvazo.Text accepts the Statement text held in
        // the loader's SqlStatement.
        return _fromWqLoader.SqlStatement.Statement.IsNotEmptyOrWhiteSpace();
    }
}
