/*
 * Reports an error when a loader that runs a query against a data source has no query text. The
 * rule passes only when IsNotEmptyOrWhiteSpace accepts the loader's Query.
 */
using System;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.Transform;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromDataSourceQueryLoaderHasExpressionValidationRule : IValidationRule {
    public FromDataSourceQueryLoaderHasExpressionValidationRule(IValidationContext validationContext,
                                                                IFromDataSourceQueryLoader loader) {
        _loader           = loader;
        ValidationContext = validationContext;
    }

    public Enum? Code => ValidationCode.EmptyFromSqlLoaderExpression;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    /// <summary>
    /// The message takes no format arguments, so an empty argument set is built on each read.
    /// </summary>
    public IStringFormatArguments MessageArguments => new StringFormatArguments();
    public bool? Validate() => _loader.Query.IsNotEmptyOrWhiteSpace();

    private readonly IFromDataSourceQueryLoader _loader;
}
