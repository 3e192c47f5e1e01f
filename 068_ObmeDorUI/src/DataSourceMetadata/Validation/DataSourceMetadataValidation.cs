/*
 * Builds the validation rules for data-source settings whose values come from option lists. The
 * factory creates one rule set per setting key and data source. When enumerated, that rule set
 * yields the data-gateway rules, then the OAuth rules, then the rules for every setting the key
 * depends on, all sharing one ValidationContext. The generic optioned rule set takes the rules
 * from a type-specific rule set (enum, character or long) and wraps each one. A wrapped rule only
 * runs when a shared, lazily computed check passes; otherwise Validate returns null. The remaining
 * rule classes check one condition on a setting and build their message arguments from localized
 * labels.
 */
using ObmeDor.UICommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OneOf;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DataSources.Localization;
using ObmeDor.Core.DataSources.OAuth;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Options;
using ObmeDor.DataSource.Settings;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.OAuth;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    /// <summary>
    /// Holds the dependencies that every DynamicOptionsRetrievalRuleSet needs, so callers only
    /// supply the setting key and the data source.
    /// </summary>
    public class DataSourceSettingDynamicOptionsValidatorFactory : IDataSourceSettingDynamicOptionsValidatorFactory
    {
        private readonly IDataGatewayRuleSet _dataGatewayRuleSet;
        private readonly IDependentSettingsRetriever _dependentSettingsRetriever;
        private readonly IDataSourceSettingRuleSet _dataSourceSettingRuleSet;
        private readonly ILatestDataSourceMetadataProvider _metadataProvider;
        private readonly IDataSourceOAuthRuleSet _dataSourceOAuthRuleSet;
        private readonly IAllowOfflineDataSources _allowOfflineDataSources;
        private readonly OrganizationId _organizationId;

        public DataSourceSettingDynamicOptionsValidatorFactory(IDataGatewayRuleSet dataGatewayRuleSet, IDependentSettingsRetriever dependentSettingsRetriever,
            IDataSourceSettingRuleSet dataSourceSettingRuleSet, ILatestDataSourceMetadataProvider metadataProvider, IDataSourceOAuthRuleSet dataSourceOAuthRuleSet,
            IAllowOfflineDataSources allowOfflineDataSources, OrganizationId organizationId)
        {
            _dataGatewayRuleSet = dataGatewayRuleSet;
            _dependentSettingsRetriever = dependentSettingsRetriever;
            _dataSourceSettingRuleSet = dataSourceSettingRuleSet;
            _metadataProvider = metadataProvider;
            _dataSourceOAuthRuleSet = dataSourceOAuthRuleSet;
            _allowOfflineDataSources = allowOfflineDataSources;
            _organizationId = organizationId;
        }

        /// <summary>
        /// Returns a new rule set on every call, with nothing cached, so results always reflect the
        /// data source passed in.
        /// </summary>
        public DynamicOptionsRetrievalRuleSet CreateDynamicOptionsRuleSet(string settingKey, IConfiguredDataSource dataSource)
        {
            return new DynamicOptionsRetrievalRuleSet(settingKey, dataSource, _dataGatewayRuleSet, _dependentSettingsRetriever, 
                _dataSourceSettingRuleSet, _metadataProvider, _dataSourceOAuthRuleSet, _allowOfflineDataSources, _organizationId);
        }
    }

    /// <summary>
    /// Rule set for one setting key of one data source. It combines gateway, OAuth and
    /// dependent-setting rules into a single sequence.
    /// </summary>
    public class DynamicOptionsRetrievalRuleSet : IRuleSet
    {
        private readonly string _settingKey;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDataGatewayRuleSet _dataGatewayRuleSet;
        private readonly IDependentSettingsRetriever _dependentSettingsRetriever;
        private readonly IDataSourceSettingRuleSet _dataSourceSettingRuleSet;
        private readonly ILatestDataSourceMetadataProvider _metadataProvider;
        private readonly IDataSourceOAuthRuleSet _oAuthRuleSet;
        private readonly IAllowOfflineDataSources _allowOfflineDataSources;
        private readonly OrganizationId _organizationId;

        public DynamicOptionsRetrievalRuleSet(string settingKey, IConfiguredDataSource dataSource,
            IDataGatewayRuleSet dataGatewayRuleSet, IDependentSettingsRetriever dependentSettingsRetriever, IDataSourceSettingRuleSet dataSourceSettingRuleSet, 
            ILatestDataSourceMetadataProvider metadataProvider, IDataSourceOAuthRuleSet oAuthRuleSet, IAllowOfflineDataSources allowOfflineDataSources, OrganizationId organizationId)
        {
            _settingKey = settingKey;
            _dataSource = dataSource;
            _dataGatewayRuleSet = dataGatewayRuleSet;
            _dependentSettingsRetriever = dependentSettingsRetriever;
            _dataSourceSettingRuleSet = dataSourceSettingRuleSet;
            _metadataProvider = metadataProvider;
            _oAuthRuleSet = oAuthRuleSet;
            _allowOfflineDataSources = allowOfflineDataSources;
            _organizationId = organizationId;
        }

        /// <summary>
        /// This getter is an iterator, so nothing runs until the sequence is enumerated. Each
        /// enumeration creates a fresh ValidationContext and loads metadata again. The yield order
        /// is fixed: gateway rules, then OAuth rules, then dependent-setting rules.
        /// </summary>
        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                var validationContext = new ValidationContext { DataSource = _dataSource };
                foreach (var rule in _dataGatewayRuleSet.GetRules(validationContext, _dataSource, _allowOfflineDataSources, _organizationId))
                    yield return rule;
                foreach (var rule in _oAuthRuleSet.GetRules(validationContext, _dataSource))
                    yield return rule;

                // Metadata is only loaded once enumeration gets past the gateway and OAuth rules.
                // A consumer that stops early never triggers the metadata lookup.
                // CancellationToken.None means this lookup and the rule creation below cannot be
                // cancelled.
                var settings = DependentSettings(CancellationToken.None);
                // SelectMany keeps the retriever's order, so the rules for each dependent setting
                // appear as one contiguous group, in the same sequence the settings are returned.
                foreach (var rule in settings.SelectMany(setting => _dataSourceSettingRuleSet.CreateRules(setting, _dataSource, validationContext, CancellationToken.None)))
                    yield return rule;
            }
        }

        /// <summary>
        /// Looks up the latest metadata for the data source's package. It then asks the retriever
        /// for every setting that _settingKey depends on, in post order, taken from that package's
        /// setting definitions.
        /// </summary>
        private IEnumerable<IDataSourceSettingMetadata> DependentSettings(CancellationToken cancellationToken)
        {
            var metadataDefinitions = _metadataProvider.GetMetadata(_dataSource.PackageId, cancellationToken);
            return _dependentSettingsRetriever.GetAllDependentSettingsPostOrder(_settingKey, metadataDefinitions.SettingMetadataDefinitions);
        }
    }

    /// <summary>
    /// Rules for enum settings. Unlike the character and long rule sets, the enum rule set always
    /// yields the option-in-list rule, because it has no flag that allows free values.
    /// </summary>
    public class EnumDataSourceSettingRuleSet : IOptionedDataSourceSettingRuleSet<IEnumDataSourceSettingMetadata>
    {
        private readonly ICultureProvider _cultureProvider;
        private readonly ILatestDataSourceTextCollectionProvider _dataSourceTextCollectionProvider;

        public EnumDataSourceSettingRuleSet(ICultureProvider cultureProvider, ILatestDataSourceTextCollectionProvider dataSourceTextCollectionProvider)
        {
            _cultureProvider = cultureProvider;
            _dataSourceTextCollectionProvider = dataSourceTextCollectionProvider;
        }

        public IEnumerable<IValidationRule> Rules(IConfiguredDataSource dataSource, IEnumDataSourceSettingMetadata settingMetadata, ISafeLazyLabeledOptionProvider labeledOptions, ValidationContext validationContext, CancellationToken cancellationToken)
        {
            // Because Rules is an iterator, these three lines run on the first MoveNext, not when
            // Rules is called. That includes the blocking text-collection lookup.
            var dataSetting = dataSource.Settings.FindUsingMetadata(settingMetadata);
            // Pairs the stored value with its display caption. The list rule compares the value
            // and shows the caption in its message.
            var optionCaption = new SettingOptionCaption(dataSetting.Value, dataSetting.Caption);
            var textCollectionProvider = _dataSourceTextCollectionProvider.BlockAndGetTextCollectionProvider(dataSource.PackageId);

            yield return new DataSourceSettingIsNotDeprecatedValidationRule(settingMetadata, validationContext,
                _cultureProvider, textCollectionProvider);

            yield return new MetadataBasedDataSourceSelectedOptionInOptionListValidationRule(settingMetadata, optionCaption, labeledOptions,
                _cultureProvider, validationContext, textCollectionProvider);
        }
    }

    /// <summary>
    /// Combines a type-specific optioned rule set with a shared gate. Expensive checks, such as
    /// fetching dynamic options, only run when the data source is in a usable state.
    /// </summary>
    public class GenericOptionedDataSourceSettingRuleSet : IGenericOptionedDataSourceSettingRuleSet
    {
        private readonly IUnsafeLabeledOptionProvider _optionsProvider;
        private readonly IDataSourceSettingDependenciesValidJudge _dataSourceSettingDependenciesValidJudge;
        private readonly ILogger _logger;
        private readonly IDataGatewayRepository _dataGatewayRepository;
        private readonly ISettingUsesConnectionJudge _settingUsesConnectionJudge;
        private readonly ISettingDependsOnOAuthJudge _settingDependsOnOAuthJudge;
        private readonly OrganizationId _organizationId;

        public GenericOptionedDataSourceSettingRuleSet(IUnsafeLabeledOptionProvider optionsProvider,
            IDataSourceSettingDependenciesValidJudge dataSourceSettingDependenciesValidJudge, ILogger logger, 
            IDataGatewayRepository dataGatewayRepository, ISettingUsesConnectionJudge settingUsesConnectionJudge, 
            ISettingDependsOnOAuthJudge settingDependsOnOAuthJudge, OrganizationId organizationId)
        {
            _optionsProvider = optionsProvider;
            _dataSourceSettingDependenciesValidJudge = dataSourceSettingDependenciesValidJudge;
            _logger = logger;
            _dataGatewayRepository = dataGatewayRepository;
            _settingUsesConnectionJudge = settingUsesConnectionJudge;
            _settingDependsOnOAuthJudge = settingDependsOnOAuthJudge;
            _organizationId = organizationId;
        }

        /// <summary>
        /// The two lazy objects are created once per call and shared by every wrapped rule this
        /// call returns. ShouldValidate therefore runs at most once, on the first Validate of any
        /// of those rules. The Select is lazy as well, so each enumeration of the result creates
        /// new wrappers, but they still share the same lazy objects.
        /// </summary>
        public IEnumerable<IValidationRule> Rules<TOption, TSetting>(IConfiguredDataSource dataSource, TSetting setting, IOptionedDataSourceSettingRuleSet<TSetting> ruleSet,
            ValidationContext validationContext, CancellationToken cancellationToken) where TSetting : IOptionedDataSourceSettingMetadata<TOption>
        {
            var shouldValidate = new Lazy<bool>(() => ShouldValidate(dataSource, setting, cancellationToken));
            // The options are handed to the type-specific rule set as a lazy provider, so they are
            // not fetched until a rule reads them.
            var labeledOptions = new SafeLazyLabeledOptionProvider<TOption>(_optionsProvider, setting.Options, 
                dataSource, _logger);

            return ruleSet.Rules(dataSource, setting, labeledOptions, validationContext, cancellationToken)
                .Select(r => new ExpensiveConditionalValidationRuleWrapper(r, shouldValidate));
        }

        /// <summary>
        /// Decides whether the wrapped rules may run. The two judge calls always run first. After
        /// that, the &amp;&amp; chain stops at the first failing test, in this order: gateway
        /// reachable, dependencies valid, OAuth tokens fresh if needed, last connection succeeded
        /// if needed.
        /// </summary>
        private bool ShouldValidate<TOption>(IConfiguredDataSource dataSource, 
            IOptionedDataSourceSettingMetadata<TOption> setting, CancellationToken cancellationToken)
        {
            var settingUsesConnection = _settingUsesConnectionJudge.SettingUsesConnection(setting);
            var settingDependsOnOAuth = _settingDependsOnOAuthJudge.SettingDependsOnOAuth(setting, dataSource);

            return CanConnectToDataGateway(dataSource, cancellationToken)
                && _dataSourceSettingDependenciesValidJudge.AreDependenciesValid(setting.Key, dataSource, cancellationToken)
                && (!settingDependsOnOAuth || dataSource.AreOAuthTokensFresh)
                && (!settingUsesConnection || (dataSource.LastKnownConnectionStatus?.Results.Any(r => r.ResultType == ActionResultType.Success) ?? false));
        }

        /// <summary>
        /// A data source with no gateway id passes through Or(() =&gt; true). With a gateway id,
        /// the result is the gateway's IsConnected flag, and false if the repository returns no
        /// gateway for this organization.
        /// </summary>
        private bool CanConnectToDataGateway(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            return dataSource.DataGatewayId.Select(d => _dataGatewayRepository.Get(d, _organizationId, cancellationToken)?.IsConnected ?? false)
                .Or(() => true);
        }

        /// <summary>
        /// Forwards the code, context, severity and message arguments unchanged. Only Validate is
        /// gated, so a skipped rule still reports its identity.
        /// </summary>
        private class ExpensiveConditionalValidationRuleWrapper : IValidationRule
        {
            private readonly IValidationRule _innerRule;
            private readonly Lazy<bool> _shouldValidate;

            public ExpensiveConditionalValidationRuleWrapper(IValidationRule innerRule, Lazy<bool> shouldValidate)
            {
                _innerRule = innerRule;
                _shouldValidate = shouldValidate;
            }

            public Enum Code => _innerRule.Code;
            public IValidationContext ValidationContext => _innerRule.ValidationContext;
            public Severity Severity => _innerRule.Severity;
            public IStringFormatArguments MessageArguments => _innerRule.MessageArguments;

            /// <summary>
            /// Lazy&lt;bool&gt; built from a delegate uses the thread-safe ExecutionAndPublication
            /// mode. If ShouldValidate throws, that exception is cached and rethrown by every
            /// wrapper that shares this Lazy.
            /// </summary>
            public bool? Validate()
            {
                // Returns null instead of false, so a skipped rule stays distinct from a failed
                // one, and the inner rule's work never starts.
                if (!_shouldValidate.Value)
                    return null;
                return _innerRule.Validate();
            }
        }
    }

    /// <summary>
    /// Error rule that passes when the list setting has at least one value. The _values sequence is
    /// enumerated again on each Validate call.
    /// </summary>
    public class ListSettingIsNotEmptyValidationRule : IValidationRule
    {
        private readonly IOptionedStringListDataSourceSettingMetadata _metadata;
        private readonly IEnumerable<SettingOptionCaption> _values;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public ListSettingIsNotEmptyValidationRule(IOptionedStringListDataSourceSettingMetadata metadata, IEnumerable<SettingOptionCaption> values,
            ICultureProvider cultureProvider, IValidationContext validationContext, ITextCollectionProvider textCollectionProvider)
        {
            _metadata = metadata;
            _values = values;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => DataSourceMetadataValidationCode.DataSourceListSettingIsEmpty;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments 
            => new StringFormatArguments(new[] { SafeItemLabel });

        public bool? Validate() => _values.Any();

        /// <summary>
        /// Looks up the item label in the content culture and lowercases it with that same culture,
        /// not the invariant one. Falls back to an empty string when the Safe lookup gives null, so
        /// the message argument array never holds null.
        /// </summary>
        private string SafeItemLabel =>
            _metadata.ItemLabelKey.Safe(k => _textCollectionProvider.TextCollection(_cultureProvider.ContentCulture).Get(k)
            .ToLower(_cultureProvider.ContentCulture)) ?? string.Empty;
    }

    /// <summary>
    /// Error rule that passes when IsNotEmpty holds for the stored string value.
    /// </summary>
    public class MetadataBasedDataSourceFieldIsNotEmptyValidationRule : IValidationRule
    {
        private readonly IDataSourceSettingMetadata _metadata;
        private readonly string _value;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public MetadataBasedDataSourceFieldIsNotEmptyValidationRule(IDataSourceSettingMetadata metadata, string value, ICultureProvider cultureProvider, 
            IValidationContext validationContext, ITextCollectionProvider textCollectionProvider)
        {
            _metadata = metadata;
            _value = value;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => DataSourceMetadataValidationCode.DataSourceFieldIsEmpty;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// The label is resolved each time the property is read, using the content culture current
        /// at that moment.
        /// </summary>
        public IStringFormatArguments MessageArguments
            => new StringFormatArguments(
                new[] { _textCollectionProvider.TextCollection(_cultureProvider.ContentCulture).Get(_metadata.LabelKey) });

        public bool? Validate() => _value.IsNotEmpty();
    }

    /// <summary>
    /// Error rule that checks whether the setting's stored value is one of the options currently
    /// offered.
    /// </summary>
    public class MetadataBasedDataSourceSelectedOptionInOptionListValidationRule : IValidationRule
    {
        private readonly IDataSourceSettingMetadata _metadata;
        private readonly SettingOptionCaption _value;
        private readonly ISafeLazyLabeledOptionProvider _labeledOptions;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public MetadataBasedDataSourceSelectedOptionInOptionListValidationRule(IDataSourceSettingMetadata metadata, SettingOptionCaption value,
            ISafeLazyLabeledOptionProvider labeledOptions, ICultureProvider cultureProvider, IValidationContext validationContext, 
            ITextCollectionProvider textCollectionProvider)
        {
            _metadata = metadata;
            _value = value;
            _labeledOptions = labeledOptions;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => DataSourceMetadataValidationCode.DataSourceOptionNotInOptionList;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// Argument order matters to the message format: first the caption of the stored value,
        /// then the setting's localized label.
        /// </summary>
        public IStringFormatArguments MessageArguments 
            => new StringFormatArguments(new []{ _value.Caption })
                .Add(_textCollectionProvider.TextCollection(_cultureProvider.ContentCulture).Get(_metadata.LabelKey));

        /// <summary>
        /// Values are compared by their ToString output, so stored and offered values of different
        /// types can still match. For example, an option value of 5 (a long) matches a stored value
        /// whose ToString is "5". When the provider has no options, the second branch returns null,
        /// so the rule reports no result rather than a failure.
        /// </summary>
        public bool? Validate() 
            => _labeledOptions.Options.Match(
                s => s.Any(o => o.Value.ToString() == _value.Value.ToString()), 
                () => null as bool?);
    }

    /// <summary>
    /// Rules for character settings with options. The deprecation rule is always yielded; the list
    /// rule depends on AllowValueNotFromList.
    /// </summary>
    public class OptionedCharacterDataSourceSettingRuleSet : IOptionedDataSourceSettingRuleSet<IOptionedCharacterDataSourceSettingMetadata>
    {
        private readonly ICultureProvider _cultureProvider;
        private readonly ILatestDataSourceTextCollectionProvider _dataSourceTextCollectionProvider;

        public OptionedCharacterDataSourceSettingRuleSet(ICultureProvider cultureProvider, ILatestDataSourceTextCollectionProvider dataSourceTextCollectionProvider)
        {
            _cultureProvider = cultureProvider;
            _dataSourceTextCollectionProvider = dataSourceTextCollectionProvider;
        }

        public IEnumerable<IValidationRule> Rules(IConfiguredDataSource dataSource, IOptionedCharacterDataSourceSettingMetadata settingMetadata,
            ISafeLazyLabeledOptionProvider labeledOptions, ValidationContext validationContext, CancellationToken cancellationToken)
        {
            var dataSetting = dataSource.Settings.FindUsingMetadata(settingMetadata);
            var optionCaption = new SettingOptionCaption(dataSetting.Value, dataSetting.Caption);
            var textCollectionProvider = _dataSourceTextCollectionProvider.BlockAndGetTextCollectionProvider(dataSource.PackageId);

            yield return new DataSourceSettingIsNotDeprecatedValidationRule(settingMetadata, validationContext,
                _cultureProvider, textCollectionProvider);

            // When free values are allowed, any value is accepted, so only the deprecation rule is
            // produced.
            if (!settingMetadata.AllowValueNotFromList)
            {
                yield return new MetadataBasedDataSourceSelectedOptionInOptionListValidationRule(settingMetadata, optionCaption, labeledOptions, 
                    _cultureProvider, validationContext, textCollectionProvider);
            }
        }
    }

    /// <summary>
    /// Rules for long settings with options, with the same shape as the character rule set: a
    /// deprecation rule, plus the list rule unless free values are allowed.
    /// </summary>
    public class OptionedLongDataSourceSettingRuleSet : IOptionedDataSourceSettingRuleSet<IOptionedLongDataSourceSettingMetadata>
    {
        private readonly ICultureProvider _cultureProvider;
        private readonly ILatestDataSourceTextCollectionProvider _dataSourceTextCollectionProvider;

        public OptionedLongDataSourceSettingRuleSet(ICultureProvider cultureProvider, ILatestDataSourceTextCollectionProvider dataSourceTextCollectionProvider)
        {
            _cultureProvider = cultureProvider;
            _dataSourceTextCollectionProvider = dataSourceTextCollectionProvider;
        }

        public IEnumerable<IValidationRule> Rules(IConfiguredDataSource dataSource, IOptionedLongDataSourceSettingMetadata settingMetadata,
            ISafeLazyLabeledOptionProvider labeledOptions, ValidationContext validationContext, CancellationToken cancellationToken)
        {
            var dataSetting = dataSource.Settings.FindUsingMetadata(settingMetadata);
            var optionCaption = new SettingOptionCaption(dataSetting.Value, dataSetting.Caption);
            var textCollectionProvider = _dataSourceTextCollectionProvider.BlockAndGetTextCollectionProvider(dataSource.PackageId);

            yield return new DataSourceSettingIsNotDeprecatedValidationRule(settingMetadata, validationContext,
                _cultureProvider, textCollectionProvider);

            // With AllowValueNotFromList set, a long value missing from the fetched options is not
            // reported.
            if (!settingMetadata.AllowValueNotFromList)
            {
                yield return new MetadataBasedDataSourceSelectedOptionInOptionListValidationRule(settingMetadata, optionCaption, labeledOptions,
                    _cultureProvider, validationContext, textCollectionProvider);
            }
        }
    }
}
