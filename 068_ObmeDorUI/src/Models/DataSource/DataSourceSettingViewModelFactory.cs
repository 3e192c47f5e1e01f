/*
 * Converts a data source's setting collection into display view models keyed by setting key.
 * CreateViewModels hands each setting to one shared visitor through Accept, and the setting's own
 * type picks which Visit overload runs. Plain values become primitive view models, and
 * option-backed values become captioned view models that keep their caption. An optioned string
 * list becomes a list of captioned entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Source;
using Pelvazo.Text;

#nullable enable

namespace ObmeDor.UI.Models.DataSource
{
    public class DataSourceSettingViewModelFactory
    {
        /// <summary>
        /// ToDictionary throws ArgumentException if two settings share a key. An empty collection
        /// gives an empty dictionary.
        /// </summary>
        public IDictionary<string, IDataSourceSettingViewModel> CreateViewModels(IDataSourceSettingCollection settings)
        {
            return settings.Settings.ToDictionary(s => s.Key, s => s.Accept(_viewModelFactory));
        }

        /// <summary>
        /// One instance serves every call, and since the visitor holds no fields, reusing it
        /// carries no state from one setting to the next.
        /// </summary>
        private readonly ViewModelFactory _viewModelFactory = new();

        private class ViewModelFactory : IDataSourceSettingVisitor<IDataSourceSettingViewModel>
        {
            public IDataSourceSettingViewModel Visit(IDataSourceStringSetting stringSetting) => new PrimitiveDataSourceSettingViewModel<string>(stringSetting.Value);
            /// <summary>
            /// The view model receives the output of ToPasswordMask rather than the stored password
            /// value.
            /// </summary>
            public IDataSourceSettingViewModel Visit(IDataSourcePasswordSetting passwordSetting) => new PrimitiveDataSourceSettingViewModel<string>(passwordSetting.Value.ToPasswordMask());
            public IDataSourceSettingViewModel Visit(IDataSourceCharacterSetting characterSetting) => new PrimitiveDataSourceSettingViewModel<char>(characterSetting.Value);
            public IDataSourceSettingViewModel Visit(IDataSourceBooleanSetting booleanSetting) => new PrimitiveDataSourceSettingViewModel<bool>(booleanSetting.Value);
            public IDataSourceSettingViewModel Visit(IDataSourceFileSetting fileSetting) => new PrimitiveDataSourceSettingViewModel<string>(fileSetting.Value);
            public IDataSourceSettingViewModel Visit(IDataSourceLongSetting longSetting) => new PrimitiveDataSourceSettingViewModel<long>(longSetting.Value);
            public IDataSourceSettingViewModel Visit(IDataSourceDateTimeSetting dateTimeSetting) => new PrimitiveDataSourceSettingViewModel<DateTime>(dateTimeSetting.Value);
            public IDataSourceSettingViewModel Visit(IDataSourceEnumSetting enumSetting) => new CaptionedDataSourceSettingViewModel<string>(enumSetting.Value, enumSetting.Caption);
            /// <summary>
            /// ToList copies the items into a new list at creation, so the view model keeps the
            /// values as they were at that moment.
            /// </summary>
            public IDataSourceSettingViewModel Visit(IDataSourceStringListSetting stringListSetting) => new PrimitiveDataSourceSettingViewModel<List<string>>(stringListSetting.Value.ToList());
            public IDataSourceSettingViewModel Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting) => new CaptionedDataSourceSettingViewModel<char>(optionedCharacterSetting.Value, optionedCharacterSetting.Caption);
            public IDataSourceSettingViewModel Visit(IDataSourceOptionedLongSetting optionedLongSetting) => new CaptionedDataSourceSettingViewModel<long>(optionedLongSetting.Value, optionedLongSetting.Caption);
            public IDataSourceSettingViewModel Visit(IDataSourceOptionedStringSetting optionedStringSetting) => new CaptionedDataSourceSettingViewModel<string>(optionedStringSetting.Value, optionedStringSetting.Caption);
            /// <summary>
            /// Select is deferred, so Values holds a query and the captioned entries are built
            /// again on each enumeration, reflecting the source sequence at that time.
            /// </summary>
            public IDataSourceSettingViewModel Visit(IDataSourceOptionedStringListSetting optionedStringListSetting) => new CaptionedListDataSourceSettingViewModel<string>(optionedStringListSetting.Value.Select(s => new CaptionedDataSourceSettingViewModel<string>(s.Value, s.Caption)));
        }
    }
}
