/*
 * Immutable view models that carry data source setting values, options and initialization flags.
 * The three setting view models share IDataSourceSettingViewModel, so the factory can return any
 * of them in one dictionary. Each one takes its data in the constructor and exposes it through
 * read-only properties.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Web.Core.Commands.Serialization;

#nullable enable

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    [DisableCommandDeserialization]
    public class CaptionedListDataSourceSettingViewModel<T> : IDataSourceSettingViewModel
    {
        /// <summary>
        /// Values is stored as given, without a copy, so a lazy sequence like the one the factory
        /// passes is evaluated only when it is read.
        /// </summary>
        public CaptionedListDataSourceSettingViewModel(IEnumerable<CaptionedDataSourceSettingViewModel<T>> values) => Values = values;

        public IEnumerable<CaptionedDataSourceSettingViewModel<T>> Values { get; }
    }

    [UsedInTypeScript]
    [DisableCommandDeserialization]
    public class PrimitiveDataSourceSettingViewModel<T> : IDataSourceSettingViewModel
    {
        public PrimitiveDataSourceSettingViewModel(T value) => Value = value;

        public T Value { get; }
    }

    [UsedInTypeScript]
    [DisableCommandDeserialization]
    public class CaptionedDataSourceSettingViewModel<T> : IDataSourceSettingViewModel
    {
        public CaptionedDataSourceSettingViewModel(T value, string caption)
        {
            Value = value;
            Caption = caption;
        }

        public T Value { get; }
        public string Caption { get; }
    }

    [UsedInTypeScript]
    public class DataSourceSettingInitializationOptionsViewModel
    {
        private readonly IOptionedSettingInitializeStrategy _initializeStrategy;

        public DataSourceSettingInitializationOptionsViewModel(IOptionedSettingInitializeStrategy initializeStrategy)
        {
            _initializeStrategy = initializeStrategy;
        }
        /// <summary>
        /// The flag is read from the strategy on each access rather than copied at construction, so
        /// it follows whatever the strategy reports at that time.
        /// </summary>
        public bool ShouldReInitialize => _initializeStrategy.ReInitializeWhenOptionsChange;
    }

    [UsedInTypeScript]
    [DisableCommandDeserialization]
    public class LabeledOptionViewModel
    {
        /// <summary>
        /// Value is typed as object, so callers must cast it back to the type they stored.
        /// </summary>
        public LabeledOptionViewModel(string text, object value)
        {
            Text = text;
            Value = value;
        }
        public string Text { get; private set; }
        public object Value { get; private set; }
    }
}
