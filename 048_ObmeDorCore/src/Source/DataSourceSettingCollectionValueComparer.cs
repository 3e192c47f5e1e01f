/*
 * Decides whether two summarized setting collections hold the same values. Both null counts as
 * equal, one null is unequal, and differing counts are unequal. Otherwise every setting in the
 * first must match the setting with the same key in the second, by kind and by value.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
namespace ObmeDor.Core.Source;

public class DataSourceSettingCollectionValueComparer : IDataSourceSettingCollectionValueComparer
{
    public bool AreEqual(IDataSourceSummarizedSettings? settings1, IDataSourceSummarizedSettings? settings2)
    {
        if (settings1 == null && settings2 == null)
            return true;
        if (settings1 == null || settings2 == null)
            return false;
        if (settings1.Settings.Count != settings2.Settings.Count) 
            return false;
        // The lookup is by key, so order within the collections does not matter. If no setting in
        // the second collection has the key, FirstOrDefault yields null, the type test in the
        // comparison fails and the result is false.
        return settings1.Settings.All(s
            => AreEqual(s, settings2.Settings.FirstOrDefault(t => t.Key == s.Key)));
    }

    private static bool AreEqual(IDataSourceSetting setting, IDataSourceSetting otherSetting)
    {
        // Match dispatches on the first setting's kind, and a match needs the other setting to be
        // of that same kind. String lists are sorted before comparing, so ["b","a"] equals
        // ["a","b"], but repeated entries still count. Optioned string lists compare only the
        // option values and ignore captions.
        return setting.Match(@string => otherSetting is IDataSourceStringSetting dataSourceStringSetting && @string.Value == dataSourceStringSetting.Value,
            password => otherSetting is IDataSourcePasswordSetting dataSourcePasswordSetting && password.Value == dataSourcePasswordSetting.Value,
            character => otherSetting is IDataSourceCharacterSetting dataSourceCharacterSetting && character.Value == dataSourceCharacterSetting.Value,
            boolean => otherSetting is IDataSourceBooleanSetting dataSourceBooleanSetting && boolean.Value == dataSourceBooleanSetting.Value,
            file => otherSetting is IDataSourceFileSetting dataSourceFileSetting && file.Value == dataSourceFileSetting.Value,
            @long => otherSetting is IDataSourceLongSetting dataSourceLongSetting && @long.Value == dataSourceLongSetting.Value,
            dateTime => otherSetting is IDataSourceDateTimeSetting dataSourceDateTimeSetting && dateTime.Value == dataSourceDateTimeSetting.Value,
            @enum => otherSetting is IDataSourceEnumSetting dataSourceEnumSetting && @enum.Value == dataSourceEnumSetting.Value,
            stringList => otherSetting is IDataSourceStringListSetting dataSourceStringListSetting && stringList.Value.OrderBy(str => str).SequenceEqual(dataSourceStringListSetting.Value.OrderBy(str => str)),
            optionedCharacter => otherSetting is IDataSourceOptionedCharacterSetting dataSourceOptionedCharacterSetting && optionedCharacter.Value == dataSourceOptionedCharacterSetting.Value,
            optionedLong => otherSetting is IDataSourceOptionedLongSetting dataSourceOptionedLongSetting && optionedLong.Value == dataSourceOptionedLongSetting.Value,
            optionedString => otherSetting is IDataSourceOptionedStringSetting dataSourceOptionedStringSetting && optionedString.Value == dataSourceOptionedStringSetting.Value,
            optionedStringList => otherSetting is IDataSourceOptionedStringListSetting dataSourceOptionedStringListSetting && optionedStringList.Value.Select(v => v.Value).OrderBy(str => str).SequenceEqual(dataSourceOptionedStringListSetting.Value.Select(v => v.Value).OrderBy(str => str)));
    }
}
