/*
 * Rebuilds each serialization-model setting as its domain setting, with one Visit overload per
 * setting type. Each overload copies the key, the value and, where present, the caption.
 */
using System.Linq;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters;

public class DataSourceSettingDeserializerVisitor : ISDataSourceSettingVisitor<IDataSourceSetting>
{
	public IDataSourceSetting Visit(SDataSourceStringSetting stringSetting)
	{
		// Passwords are passed through exactly as stored; no decoding or transformation happens
		// here.
		return new DataSourceStringSetting(stringSetting.Key, stringSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourcePasswordSetting passwordSetting)
	{
		return new DataSourcePasswordSetting(passwordSetting.Key, passwordSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceCharacterSetting characterSetting)
	{
		return new DataSourceCharacterSetting(characterSetting.Key, characterSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceBooleanSetting booleanSetting)
	{
		return new DataSourceBooleanSetting(booleanSetting.Key, booleanSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceFileSetting fileSetting)
	{
		return new DataSourceFileSetting(fileSetting.Key, fileSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceLongSetting longSetting)
	{
		return new DataSourceLongSetting(longSetting.Key, longSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceDateTimeSetting dateTimeSetting)
	{
		return new DataSourceDateTimeSetting(dateTimeSetting.Key, dateTimeSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceEnumSetting enumSetting)
	{
		// The enum setting takes its caption between key and value, matching the order the
		// serializer wrote them.
		return new DataSourceEnumSetting(enumSetting.Key, enumSetting.Caption, enumSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceStringListSetting stringListSetting)
	{
		return new DataSourceStringListSetting(stringListSetting.Key, stringListSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceOptionedCharacterSetting optionedCharacterSetting)
	{
		// The optioned character, long and string settings all restore key, caption and value in
		// that order.
		return new DataSourceOptionedCharacterSetting(optionedCharacterSetting.Key,
													  optionedCharacterSetting.Caption,
													  optionedCharacterSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceOptionedLongSetting optionedLongSetting)
	{
		return new DataSourceOptionedLongSetting(optionedLongSetting.Key,
												 optionedLongSetting.Caption,
												 optionedLongSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceOptionedStringSetting optionedStringSetting)
	{
		return new DataSourceOptionedStringSetting(optionedStringSetting.Key,
												   optionedStringSetting.Caption,
												   optionedStringSetting.Value);
	}

	public IDataSourceSetting Visit(SDataSourceOptionedStringListSetting optionedStringListSetting)
	{
		// Each stored option's caption and value become an OptionedString. ToList materializes
		// them, so the setting receives a concrete list rather than a query over the serialization
		// model.
		var options = optionedStringListSetting.Value
											   .Select(s => new OptionedString(s.Caption, s.Value))
											   .ToList();

		return new DataSourceOptionedStringListSetting(optionedStringListSetting.Key, options);
	}
}
