/*
 * Reports an error when a query loader holds a validation message, and passes that message to the
 * error text as its only format argument.
 */
using System;

using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.Relational.Query;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromQueryLoaderExpressionValidValidationRule : IValidationRule {
    public FromQueryLoaderExpressionValidValidationRule(IValidationContext validationContext, IFromQueryLoader loader) {
        _loader           = loader;
        ValidationContext = validationContext;
    }

    public Enum? Code => ValidationCode.InvalidFromSqlLoaderExpression;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(_loader.ValidationMessage);

    /// <summary>
    /// Only a null message passes. MessageArguments reads the same property, so the reported text
    /// is the message that caused the failure.
    /// </summary>
    public bool? Validate() => _loader.ValidationMessage == null;

    private readonly IFromQueryLoader _loader;
}
