/*
 * Warns when a query loader's current query text differs from the query stored in its last source
 * schema setting summary. Such a difference means the stored schema was read for another query.
 */
using System;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.Transform;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromDataSourceQueryLoaderQueryIsFreshValidationRule : IValidationRule {
    public FromDataSourceQueryLoaderQueryIsFreshValidationRule(IValidationContext validationContext,
                                                               IFromDataSourceQueryLoader loader) {
        _loader           = loader;
        ValidationContext = validationContext;
    }

    public Enum? Code => ValidationCode.LoaderQueryIsStale;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;
    public IStringFormatArguments MessageArguments => new StringFormatArguments();
    /// <summary>
    /// This is ordinal string equality. With no summary, LastQuery is null, so the rule fails
    /// unless Query is also null.
    /// </summary>
    public bool? Validate() => CurrentQuery == LastQuery;

    private string? CurrentQuery => _loader.Query;
    private string? LastQuery => _loader.LastSourceSchemaSettingSummary?.Query;
    private readonly IFromDataSourceQueryLoader _loader;
}
