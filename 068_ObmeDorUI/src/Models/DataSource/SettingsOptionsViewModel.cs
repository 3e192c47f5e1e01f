/*
 * Option-list view models and the builder that chooses among them. OptionsViewModelBuilder handles
 * three kinds of options. Static lists become StaticOptionsViewModel, whose captions are localized
 * for the content culture. Dynamic options become DynamicOptionsViewModel, which forwards their
 * keys and flags. Company options become CompanyOptionsViewModel, which has no dependencies.
 * SettingOptionViewModel pairs one option value with its caption.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Web.Core.Commands.Serialization;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public class CompanyOptionsViewModel : ISettingsOptionsViewModel
    {
        /// <summary>
        /// A new empty list is built on every read; company options depend on no other setting and
        /// use neither metadata nor OAuth.
        /// </summary>
        public IReadOnlyList<string> DependencyKeys => new List<string>();
        public bool UsesMetadata => false;
        public bool UsesOAuth => false;
    }

    [UsedInTypeScript]
    [DisableCommandDeserialization]
    public class StaticOptionsViewModel<TOption> : ISettingsOptionsViewModel
    {
        private readonly StaticOptions<TOption> _staticOptions;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public StaticOptionsViewModel(StaticOptions<TOption> staticOptions, ICultureProvider cultureProvider, ITextCollectionProvider textCollectionProvider)
        {
            _staticOptions = staticOptions;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
        }

        public IReadOnlyList<string> DependencyKeys => new List<string>();
        public bool UsesMetadata => false;
        public bool UsesOAuth => false;
        /// <summary>
        /// Each read projects every static option again and repeats its label lookup, so captions
        /// follow the content culture current at that moment.
        /// </summary>
        public IReadOnlyList<SettingOptionViewModel<TOption>> Values =>
            _staticOptions.OptionsValues.Select(CreateOptionViewModel).ToList();

        private SettingOptionViewModel<TOption> CreateOptionViewModel(OptionValue<TOption> option)
        {
            // For example, an option with value 3 becomes a SettingOptionViewModel with Value 3,
            // whose Caption is the text stored under its label key in the ContentCulture text
            // collection.
            var optionLabel = _textCollectionProvider.TextCollection(_cultureProvider.ContentCulture).Get(option.LabelKey);
            return new SettingOptionViewModel<TOption>(option.Value, optionLabel);
        }
    }

    [UsedInTypeScript]
    public class DynamicOptionsViewModel : ISettingsOptionsViewModel
    {
        private readonly IDynamicOptions _dynamicOptions;

        public DynamicOptionsViewModel(IDynamicOptions dynamicOptions)
        {
            _dynamicOptions = dynamicOptions;
        }

        public IReadOnlyList<string> DependencyKeys => _dynamicOptions.DependencyKeys;
        public IReadOnlyList<string> CacheKeys => _dynamicOptions.CacheKeys;
        /// <summary>
        /// UsesMetadata reports the dynamic options' UsesConnection flag under a different name.
        /// </summary>
        public bool UsesMetadata => _dynamicOptions.UsesConnection;
        public bool UsesOAuth => _dynamicOptions.UsesOAuth;
    }

    public class OptionsViewModelBuilder
    {
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public OptionsViewModelBuilder(ICultureProvider cultureProvider, ITextCollectionProvider textCollectionProvider)
        {
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
        }

        public ISettingsOptionsViewModel BuildViewModel<TOption>(ISettingOptions<TOption> options)
        {
            // The three lambdas bind to Match's parameters by position, in the order static,
            // dynamic, company.
            return options.Match<ISettingsOptionsViewModel, TOption>(
                staticOptions => new StaticOptionsViewModel<TOption>(staticOptions, _cultureProvider, _textCollectionProvider),
                dynamicOptions => new DynamicOptionsViewModel(dynamicOptions),
                companyOptions => new CompanyOptionsViewModel()
            );
        }
    }

    [UsedInTypeScript]
    [DisableCommandDeserialization]
    public class SettingOptionViewModel<TOption>
    {
        public SettingOptionViewModel(TOption value, string caption)
        {
            Value = value;
            Caption = caption;
        }

        public TOption Value { get; }
        public string Caption { get; }
    }
}
