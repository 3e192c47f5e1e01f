/*
 * Decides whether two collections of data source settings agree on a chosen set of keys. Each side
 * is filtered to settings whose key is listed, and a visitor turns each kept setting into a
 * comparable pair of its kind name and value. The pairs go into an F# map keyed by setting key,
 * and the two maps are then compared structurally.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Microsoft.FSharp.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance]
    public class DataSourceSettingsCollectionComparer
    {
        /// <summary>
        /// Settings outside keys are ignored, so with keys ["Server"], Server=a plus Port=1 equals
        /// Server=a plus Port=2. A listed key present on only one side gives unequal maps, and two
        /// sides with no listed keys are equal.
        /// </summary>
        public bool Equals(IEnumerable<IDataSourceSetting> settings1, IEnumerable<IDataSourceSetting> settings2, IEnumerable<string> keys)
        {
            // Materialized once because it is searched for every setting on both sides.
            var keysList = keys.ToList();
            var settingsMap1 = MapFromSettings(keysList, settings1);

            var settingsMap2 = MapFromSettings(keysList, settings2);

            return settingsMap1.Equals(settingsMap2);
        }

        /// <summary>
        /// Tagging each value with its kind name keeps equal values of different setting kinds from
        /// comparing equal.
        /// </summary>
        private class DataSourceSettingsEqualityVisitor: IDataSourceSettingVisitor<IComparable>
        {
            public IComparable Visit(IDataSourceStringSetting stringSetting)
            {
                return ("IDataSourceStringSetting", stringSetting.Value);
            }

            public IComparable Visit(IDataSourcePasswordSetting passwordSetting)
            {
                return ("IDataSourcePasswordSetting", passwordSetting.Value);
            }

            public IComparable Visit(IDataSourceCharacterSetting characterSetting)
            {
                return ("IDataSourceCharacterSetting", characterSetting.Value);
            }

            public IComparable Visit(IDataSourceBooleanSetting booleanSetting)
            {
                return ("IDataSourceBooleanSetting", booleanSetting.Value);
            }

            public IComparable Visit(IDataSourceFileSetting fileSetting)
            {
                return ("IDataSourceFileSetting", fileSetting.Value);
            }

            public IComparable Visit(IDataSourceLongSetting longSetting)
            {
                return ("IDataSourceLongSetting", longSetting.Value);
            }

            public IComparable Visit(IDataSourceDateTimeSetting dateTimeSetting)
            {
                return ("IDataSourceDateTimeSetting", dateTimeSetting.Value);
            }

            public IComparable Visit(IDataSourceEnumSetting enumSetting)
            {
                return ("IDataSourceEnumSetting", enumSetting.Value);
            }

            public IComparable Visit(IDataSourceStringListSetting stringListSetting)
            {
                // Turning the list into an F# set makes order and duplicates irrelevant, so
                // ["a","b","a"] equals ["b","a"].
                return ("IDataSourceStringListSetting", SetModule.OfSeq<string>(stringListSetting.Value));
            }

            public IComparable Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting)
            {
                return ("IDataSourceOptionedCharacterSetting", optionedCharacterSetting.Value);
            }

            public IComparable Visit(IDataSourceOptionedLongSetting optionedLongSetting)
            {
                return ("IDataSourceOptionedLongSetting", optionedLongSetting.Value);
            }

            public IComparable Visit(IDataSourceOptionedStringSetting optionedStringSetting)
            {
                return ("IDataSourceOptionedStringSetting", optionedStringSetting.Value);
            }

            public IComparable Visit(IDataSourceOptionedStringListSetting optionedStringListSetting)
            {
                // Only the inner Value of each option goes into the set, so the same order-free
                // comparison applies.
                return ("IDataSourceOptionedStringListSetting", SetModule.OfSeq(optionedStringListSetting.Value.Select(s => s.Value)));
            }
        }

        private static FSharpMap<string, IComparable> MapFromSettings(IEnumerable<string> keys, IEnumerable<IDataSourceSetting> dataSourceSettings)
        {
            var keyedSettings = dataSourceSettings.Where(s => keys.Contains(s.Key));

            var visitor = new DataSourceSettingsEqualityVisitor();

            // If one side has several settings with the same key, Map.ofSeq keeps the last one.
            return
                MapModule.OfSeq(keyedSettings.Select(setting => new Tuple<string, IComparable>(setting.Key, setting.Accept(visitor))));
        }
    }


}
