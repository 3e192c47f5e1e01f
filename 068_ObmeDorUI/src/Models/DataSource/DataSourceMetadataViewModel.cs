/*
 * Presents one data source package and its metadata to the UI: identity, hotfix status, install
 * time, captions and the setting definitions as view models. Each setting collection is a lazy
 * LINQ projection over the metadata model. Every enumeration therefore builds fresh view models
 * through the visitor factories or the shared setting factory. Captions and tooltip come from
 * optional custom table metadata. Company options are assembled only when the capabilities declare
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NuGet;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using GeneratedSettingKeys = Pelvazo.DataSource.Api.Metadata.GeneratedSettingKeys;

namespace ObmeDor.UI.Models.DataSource
{
	[UsedInTypeScript]
	public class DataSourceMetadataViewModel
	{
		private readonly DataSourcePackageName _packageName;
		private readonly IDataSourceMetadataModel _dataSourceMetadataModel;
		private readonly SemanticVersion _hotfixVersion;
		private readonly ICultureProvider _cultureProvider;
		private readonly ITextCollectionProvider _textCollectionProvider;
		private readonly IDisabledOnConditionConverter _disabledOnConditionConverter;
		private readonly DataSourceSettingMetadataViewModelFactory _settingMetadataViewModelFactory;

		/// <summary>
		/// Only stores its arguments. The culture, text and condition collaborators are kept so
		/// that visitor factories can be built when the setting properties are read.
		/// </summary>
		public DataSourceMetadataViewModel(DataSourcePackageName packageName,
		                                   IDataSourceMetadataModel dataSourceMetadataModel,
		                                   SemanticVersion hotfixVersion,
		                                   DateTime? installedOn,
		                                   ICultureProvider cultureProvider,
		                                   ITextCollectionProvider textCollectionProvider,
		                                   IDisabledOnConditionConverter disabledOnConditionConverter,
		                                   DataSourceSettingMetadataViewModelFactory settingMetadataViewModelFactory)
		{
			_packageName = packageName;
			_dataSourceMetadataModel = dataSourceMetadataModel;
			_hotfixVersion = hotfixVersion;
			_cultureProvider = cultureProvider;
			_textCollectionProvider = textCollectionProvider;
			_disabledOnConditionConverter = disabledOnConditionConverter;
			_settingMetadataViewModelFactory = settingMetadataViewModelFactory;
			InstalledOn = installedOn;
		}
		public string PackageId => _packageName.Id;
		public string PackageVersion => _packageName.Version.ToString();

		/// <summary>
		/// True only when a hotfix version is set and the package version equals it with any
		/// prerelease label dropped. For example, a hotfix of 2.1.0-hf1 is compared as 2.1.0, so
		/// package 2.1.0 counts as on hotfix.
		/// </summary>
		public bool IsOnHotfix =>
			_hotfixVersion != null &&
			_packageName.Version.Equals(new SemanticVersion(_hotfixVersion.Version));

		public DateTime? InstalledOn { get; }
		public string Name => _dataSourceMetadataModel.Name;

		/// <summary>
		/// Each group goes through Accept to a new factory created for that group, and because the
		/// projection is lazy this happens again on every enumeration.
		/// </summary>
		public IEnumerable<IDataSourceSettingsGroupViewModel<IDataSourceSettingMetadataViewModel>> BasicSettingGroups =>
			_dataSourceMetadataModel.SettingMetadataDefinitions
			                        .BasicSettingMetadataGroups
			                        .Select(g => g.Accept(new DataSourceSettingsGroupViewModelFactory(_cultureProvider, _textCollectionProvider, _disabledOnConditionConverter, _settingMetadataViewModelFactory)));

		/// <summary>
		/// Uses the UI-specific factory, which takes no general setting factory, and yields UI
		/// setting view models that carry layout data.
		/// </summary>
		public IEnumerable<IDataSourceUISettingMetadataViewModel> AdvancedSettings =>
			_dataSourceMetadataModel.SettingMetadataDefinitions
			                        .AdvancedSettingsMetadata
			                        .Select(s => s.Accept(new DataSourceUISettingMetadataViewModelFactory(_cultureProvider, _textCollectionProvider, _disabledOnConditionConverter)));

		/// <summary>
		/// Unlike the two properties above, this sends every setting through the single factory
		/// passed to the constructor instead of a visitor.
		/// </summary>
		public IEnumerable<IDataSourceSettingMetadataViewModel> AllSettings =>
			_dataSourceMetadataModel.SettingMetadataDefinitions
			                        .AllSettingsMetadata
			                        .Select(s => _settingMetadataViewModelFactory.CreateViewModel(s));

		/// <summary>
		/// Null when the model has no custom table metadata; the three caption properties below
		/// then return null through their null-conditional reads.
		/// </summary>
		private IDataSourceTableMetadata TableMetadata => _dataSourceMetadataModel.CustomTableMetadata;
		public string SingularTableCaptionKey => TableMetadata?.SingularTableLabelKey;
		public string PluralTableCaptionKey => TableMetadata?.PluralTableLabelKey;
		public string TooltipKey => TableMetadata?.TooltipKey;
		public bool SupportsCxMigration => _dataSourceMetadataModel.SupportsCxMigration;
		public bool HasCustomGeneratedView => _dataSourceMetadataModel.HasCustomGeneratedView;
		public string HelpContextId => _dataSourceMetadataModel.HelpContextId;
		public bool IsCloud => _dataSourceMetadataModel.IsCloud;
		public IEnumerable<DiagnosticMetadataViewModel> Diagnostics => _dataSourceMetadataModel.Diagnostics.Select(d => new DiagnosticMetadataViewModel(d));
		public InteractiveOAuthOptionsViewModel InteractiveOAuthOptions => _dataSourceMetadataModel.Capabilities
			.InteractiveOAuthOptions.Select(o => new InteractiveOAuthOptionsViewModel(o)).OrNull();

		/// <summary>
		/// Null when the capabilities declare no company options. Otherwise it pairs the options'
		/// setting key with the primary company key, which is itself null when no primary company
		/// is used.
		/// </summary>
		public DataSourceCompanyViewModel CompanyOptions =>
			_dataSourceMetadataModel.Capabilities.CompanyOptions != null
				? new DataSourceCompanyViewModel(_dataSourceMetadataModel.Capabilities.CompanyOptions.SettingKey,
				                                 PrimaryCompanyKeyIfUsing(_dataSourceMetadataModel.Capabilities.CompanyOptions))
				: null;

		private static string PrimaryCompanyKeyIfUsing(ICompanyOptions companyOptions)
		{
			if (!companyOptions.HasPrimaryCompany)
			{
				return null;
			}

			return GeneratedSettingKeys.PrimaryCompanySettingKey;
		}
	}
}
