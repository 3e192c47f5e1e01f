/*
 * Raises a warning when a data source setting's metadata is marked deprecated. The message text is
 * looked up in the text collection for the current content culture, using the setting's
 * deprecation message key.
 */
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

internal class DataSourceSettingIsNotDeprecatedValidationRule : IValidationRule
{
    private readonly IDataSourceSettingMetadata _settingMetadata;
    private readonly ICultureProvider _cultureProvider;
    private readonly ITextCollectionProvider _textCollectionProvider;

    public DataSourceSettingIsNotDeprecatedValidationRule(IDataSourceSettingMetadata settingMetadata, 
        IValidationContext validationContext, ICultureProvider cultureProvider,
        ITextCollectionProvider textCollectionProvider)
    {
        _settingMetadata = settingMetadata;
        _cultureProvider = cultureProvider;
        _textCollectionProvider = textCollectionProvider;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.DataSourceSettingIsDeprecated;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;

    /// <summary>
    /// This is computed on every read, so the text is fetched again each time and follows the
    /// current content culture.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(DeprecationMessage());

    /// <summary>
    /// Passes only when the metadata's IsDeprecated flag is false; a deprecated setting yields
    /// false and so the warning.
    /// </summary>
    public bool? Validate() => !_settingMetadata.IsDeprecated;
    
    private string DeprecationMessage() =>
        _textCollectionProvider
            .TextCollection(_cultureProvider.ContentCulture)
            .Get(_settingMetadata.DeprecationMessageKey);
}
