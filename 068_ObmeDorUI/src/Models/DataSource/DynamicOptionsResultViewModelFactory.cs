/*
 * Finds the dynamic option list for one setting of the currently configured data source and turns
 * the outcome into a result view model. BuildForSetting fetches the latest metadata for the data
 * source's package, finds the setting by key and sends it through a private visitor. Only the
 * optioned setting kinds can produce a result, and only when their options are dynamic or company
 * options. Those options are fetched from the labeled option provider, and a nested visitor maps
 * the provider's success, error or validation-error result. Every other case throws.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Options;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.Models.DataSource
{
	public class DynamicOptionsResultViewModelFactory
	{
		public DynamicOptionsResultViewModelFactory(IDataSourceProvider dataSourceProvider, ILatestDataSourceMetadataProvider dataSourceMetadataProvider, ILabeledOptionProvider labeledOptionProvider)
		{
			_dataSourceProvider = dataSourceProvider;
			_dataSourceMetadataProvider = dataSourceMetadataProvider;
			_labeledOptionProvider = labeledOptionProvider;
		}

		/// <summary>
		/// Exceptions thrown by Single or by the visitor reach the awaiting caller as a faulted
		/// task. The cancellation token reaches only the metadata fetch; the option lookup after it
		/// runs without the token.
		/// </summary>
		public async Task<IDynamicOptionsResultViewModel> BuildForSetting(string settingKey,
		                                                                  CancellationToken cancellationToken)
		{
			var dataSource = _dataSourceProvider.DataSource;
			// ConfigureAwait(false) lets the rest of the work continue without returning to the
			// caller's captured synchronization context.
			var dataSourceMetadata = await _dataSourceMetadataProvider.GetMetadataAsync(dataSource.PackageId, cancellationToken).ConfigureAwait(false);
			// Single needs exactly one setting with this key: an unknown key or a duplicated key
			// throws InvalidOperationException rather than returning null.
			var settingMetadataDefinition = dataSourceMetadata.SettingMetadataDefinitions
			                                                  .AllSettingsMetadata
			                                                  .Single(s => s.Key == settingKey);

			// A new visitor is created for each call and binds the option provider and this data
			// source, so no state carries over between requests.
			return settingMetadataDefinition.Accept(new SettingMetadataVisitor(_labeledOptionProvider, dataSource));
		}

		private readonly IDataSourceProvider _dataSourceProvider;
		private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
		private readonly ILabeledOptionProvider _labeledOptionProvider;

		/// <summary>
		/// Maps a setting definition to an options result by its type. The nine plain setting kinds
		/// throw NotOptionedDataSourceSettingException, and the four optioned kinds inspect their
		/// Options.
		/// </summary>
		private class SettingMetadataVisitor : Pelvazo.DataSource.Api.Metadata.Model.IDataSourceSettingMetadataVisitor<IDynamicOptionsResultViewModel>
		{
			public SettingMetadataVisitor(ILabeledOptionProvider labeledOptionProvider,
			                              IConfiguredDataSource dataSource)
			{
				_labeledOptionProvider = labeledOptionProvider;
				_dataSource = dataSource;
			}

			/// <summary>
			/// Each of these overloads throws at once, so asking for options for such a setting
			/// fails whatever the data source is.
			/// </summary>
			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IFileDataSourceSettingMetadata fileDataSourceSettingMetadata)
			{
				throw new NotOptionedDataSourceSettingException();
			}

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IStringDataSourceSettingMetadata stringDataSourceSettingMetadata)
			{
				throw new NotOptionedDataSourceSettingException();
			}

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata)
			{
				throw new NotOptionedDataSourceSettingException();
			}

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata)
			{
				throw new NotOptionedDataSourceSettingException();
			}

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata)
			{
				throw new NotOptionedDataSourceSettingException();
			}

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.ILongDataSourceSettingMetadata longDataSourceSettingMetadata)
			{
				throw new NotOptionedDataSourceSettingException();
			}

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata)
			{
				throw new NotOptionedDataSourceSettingException();
			}

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata)
			{
				throw new NotOptionedDataSourceSettingException();
			}

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata)
			{
				throw new NotOptionedDataSourceSettingException();
			}

			/// <summary>
			/// Options is matched against its three shapes: static options throw
			/// NotDynamicSettingOptionException, while dynamic and company options are fetched for
			/// the data source. The three overloads below do the same for long, string and string
			/// list settings.
			/// </summary>
			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata) =>
				optionedCharDataSourceSettingMetadata.Options.Match(
				                                                    staticOptions => { throw new NotDynamicSettingOptionException(); },
				                                                    dynamicOptions => GetDynamicOptions(dynamicOptions),
				                                                    companyOptions => GetCompanyOptions(companyOptions));

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata) =>
				optionedLongDataSourceSettingMetadata.Options.Match(
				                                                    staticOptions => { throw new NotDynamicSettingOptionException(); },
				                                                    dynamicOptions => GetDynamicOptions(dynamicOptions),
				                                                    companyOptions => GetCompanyOptions(companyOptions));

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata) =>
				optionedStringDataSourceSettingMetadata.Options.Match(
				                                                      staticOptions => { throw new NotDynamicSettingOptionException(); },
				                                                      dynamicOptions => GetDynamicOptions(dynamicOptions),
				                                                      companyOptions => GetCompanyOptions(companyOptions));

			public IDynamicOptionsResultViewModel Visit(Pelvazo.DataSource.Api.Metadata.Model.IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata) =>
				optionedStringListDataSourceSettingMetadata.Options.Match(
				                                                          staticOptions => { throw new NotDynamicSettingOptionException(); },
				                                                          dynamicOptions => GetDynamicOptions(dynamicOptions),
				                                                          companyOptions => GetCompanyOptions(companyOptions));

			/// <summary>
			/// Dynamic and company options take the same path and differ only in which GetOptions
			/// overload of the provider receives them; the generic option type is not used beyond
			/// that call.
			/// </summary>
			private IDynamicOptionsResultViewModel GetDynamicOptions<TOption>(Pelvazo.DataSource.Api.Metadata.Model.DynamicOptions<TOption> dynamicOptions) =>
				_labeledOptionProvider.GetOptions(dynamicOptions, _dataSource)
				                      .Accept(new OptionsResultViewModelFactory());

			private IDynamicOptionsResultViewModel GetCompanyOptions<TOption>(Pelvazo.DataSource.Api.Metadata.Model.CompanyOptions<TOption> companyOptions) =>
				_labeledOptionProvider.GetOptions(companyOptions, _dataSource)
				                      .Accept(new OptionsResultViewModelFactory());

			private readonly ILabeledOptionProvider _labeledOptionProvider;
			private readonly IConfiguredDataSource _dataSource;

			/// <summary>
			/// Turns the provider's three result kinds into view models: successful options become
			/// text and value pairs, an error keeps its message, and a validation error becomes a
			/// result with no details.
			/// </summary>
			private class OptionsResultViewModelFactory : ILabeledOptionsResultVisitor<IDynamicOptionsResultViewModel>
			{
				public IDynamicOptionsResultViewModel Visit(LabeledOptionsResult labeledOptionsResult) =>
					new DynamicOptionsSuccessResultViewModel(labeledOptionsResult.LabeledOptions.Select(o => new LabeledOptionViewModel(o.Text, o.Value)));

				public IDynamicOptionsResultViewModel Visit(LabeledOptionsErrorResult labeledOptionsResult) =>
					new DynamicOptionsErrorResultViewModel(labeledOptionsResult.ErrorMessage);

				public IDynamicOptionsResultViewModel Visit(LabeledOptionsValidationErrorResult labeledOptionsResult) =>
					new RemoteCallValidationErrorViewModel();
			}
		}
	}
}
