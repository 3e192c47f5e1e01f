/*
 * Checks whether a configured data source's queryable capability is marked deprecated and reports
 * it as a warning. Validate stores the localized deprecation text in a field that MessageArguments
 * reads afterwards.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.Core.DataSources.Localization;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.Core.DomainModel.Validation;

internal class DataSourceIsQueryableCapabilityNotDeprecatedValidationRule : IValidationRule
{
    private readonly IConfiguredDataSource _dataSource;
    private readonly ILatestDataSourceTextCollectionProvider _textCollectionProvider;
    private readonly ICultureProvider _cultureProvider;
    /// <summary>
    /// Validate overwrites this on each call. It is null when the capability is absent or not
    /// deprecated, and MessageArguments then passes an empty string.
    /// </summary>
    private string? _deprecationMessage;

    public DataSourceIsQueryableCapabilityNotDeprecatedValidationRule(IValidationContext validationContext,
                                                                      IConfiguredDataSource dataSource,
                                                                      ILatestDataSourceTextCollectionProvider textCollectionProvider,
                                                                      ICultureProvider cultureProvider) {
        _dataSource = dataSource;
        _textCollectionProvider = textCollectionProvider;
        _cultureProvider = cultureProvider;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.DataSourceQueryCapabilityDeprecated;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;
    
    /// <summary>
    /// Reflects only the latest Validate call, so reading it before any validation yields an empty
    /// argument.
    /// </summary>
    public IStringFormatArguments MessageArguments
        => new StringFormatArguments(_deprecationMessage ?? string.Empty);

    public bool? Validate() {
        var isQueryable = _dataSource.Capabilities.IsQueryable.OrNull();
        _deprecationMessage = isQueryable is { IsDeprecated: true } ? DeprecationMessage(isQueryable.DeprecationMessageKey) : null;
        // Returns null when there is no queryable capability, false when it is deprecated, and
        // true otherwise.
        return isQueryable is null ? default(bool?) : !isQueryable.IsDeprecated;
    }

    /// <summary>
    /// Resolves the key against this data source's package texts in the content culture.
    /// </summary>
    private string DeprecationMessage(string deprecationMessageKey) => _textCollectionProvider
        .BlockAndGetTextCollectionProvider(_dataSource.PackageId)
        .TextCollection(_cultureProvider.ContentCulture)
        .Get(deprecationMessageKey);
}
