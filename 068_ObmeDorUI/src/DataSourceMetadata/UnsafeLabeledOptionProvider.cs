/*
 * Turns a setting's option definition into labeled options, drawing from one of three sources.
 * Static options are labelled from the package's text collection in the content culture. Dynamic
 * options are fetched from the data source through the dynamic-options client. Company options
 * come from the data source's available companies. The public method is synchronous and blocks on
 * the chosen task, and every branch runs with CancellationToken.None.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DataSources.Localization;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Options;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

namespace ObmeDor.UI.DataSourceMetadata;

/// <summary>
/// Provides dyamic date source options.
/// The synchronous methods make this unsafe to use from any place. 
/// </summary>
public class UnsafeLabeledOptionProvider : IUnsafeLabeledOptionProvider
{
    private readonly ICultureProvider _cultureProvider;
    private readonly IHasDynamicOptionsClient _dataSourceClient;
    private readonly ILabeledOptionConverter _labeledOptionConverter;
    private readonly IDataSourceSettingsCollectionConverter _settingsCollectionConverter;
    private readonly ILatestDataSourceTextCollectionProvider _dataSourceTextCollectionProvider;
    private readonly IDataSourceCompaniesProvider _dataSourceCompaniesProvider;

    public UnsafeLabeledOptionProvider(
        ICultureProvider cultureProvider,
        IHasDynamicOptionsClient dataSourceClient,
        ILabeledOptionConverter labeledOptionConverter,
        IDataSourceSettingsCollectionConverter settingsCollectionConverter,
        ILatestDataSourceTextCollectionProvider dataSourceTextCollectionProvider,
        IDataSourceCompaniesProvider dataSourceCompaniesProvider)
    {
        _cultureProvider = cultureProvider;
        _dataSourceClient = dataSourceClient;
        _labeledOptionConverter = labeledOptionConverter;
        _settingsCollectionConverter = settingsCollectionConverter;
        _dataSourceTextCollectionProvider = dataSourceTextCollectionProvider;
        _dataSourceCompaniesProvider = dataSourceCompaniesProvider;
    }

    /// <summary>
    /// Match picks the branch by option kind. GetAwaiter().GetResult() blocks the calling thread
    /// until that task finishes and rethrows its exception directly rather than wrapped in an
    /// AggregateException.
    /// </summary>
    public IEnumerable<LabeledOption> GetOptions<TOption>(ISettingOptions<TOption> options,
        IConfiguredDataSource dataSource) =>
        options.Match(
                staticOptions => GetStaticOptions(staticOptions, dataSource, CancellationToken.None),
                dynamicOptions => GetDynamicOptions(dynamicOptions, dataSource, CancellationToken.None),
                companyOptions => GetCompanyOptions(dataSource, CancellationToken.None))
            .ConfigureAwait(false)
            .GetAwaiter()
            .GetResult();

    private async Task<IEnumerable<LabeledOption>> GetStaticOptions<TOption>(StaticOptions<TOption> staticOptions,
        IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var textCollectionProvider = await _dataSourceTextCollectionProvider
            .GetTextCollectionProvider(dataSource.PackageId, cancellationToken)
            .ConfigureAwait(false);

        // Labels are looked up in the content culture at call time, so the same options can carry
        // different labels after the culture changes.
        var textCollection = textCollectionProvider.TextCollection(_cultureProvider.ContentCulture);

        // Stored values are passed through unchanged; the null-forgiving operator only silences
        // the nullable warning and performs no check.
        return staticOptions.OptionsValues.Select(o => new LabeledOption(textCollection.Get(o.LabelKey), o.Value!));
    }

    private async Task<IEnumerable<LabeledOption>> GetDynamicOptions<TOption>(DynamicOptions<TOption> dynamicOptions,
        IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        // The configured settings are converted to their DTO form because the proxy call takes a
        // DataSourceSettingCollection.
        var settingsDto = _settingsCollectionConverter.ToSerializationModel(dataSource.Settings);

        var options = await _dataSourceClient
            .GetDynamicOptions(dataSource, dynamicOptions.Key, settingsDto, TimeSpan.FromMinutes(60), cancellationToken)
            .ConfigureAwait(false);

        // Each value is coerced to TOption; for example, with TOption long, an int value of 5
        // becomes the long 5. Select is deferred, so a value that cannot be converted throws when
        // the caller enumerates the result, not during this method.
        return options
            .Select(_labeledOptionConverter.FromSerializationModel)
            .Select(option => EnsureOptionValueIsCorrectType(option, typeof(TOption)));
    }

    private async Task<IEnumerable<LabeledOption>> GetCompanyOptions(
        IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var companies = await _dataSourceCompaniesProvider.GetAvailableCompanies(dataSource, cancellationToken)
            .ConfigureAwait(false);

        // Each company's Caption becomes the label and its Value becomes the option value.
        return companies.Select(c => new LabeledOption(c.Caption, c.Value));
    }

    /// <summary>
    /// The with-expression returns a copy with the converted value and leaves the original option
    /// untouched. Convert.ChangeType throws when the value cannot be converted to the target type.
    /// </summary>
    private static LabeledOption EnsureOptionValueIsCorrectType(LabeledOption option, Type type) =>
        option with { Value = Convert.ChangeType(option.Value, type) };
}
