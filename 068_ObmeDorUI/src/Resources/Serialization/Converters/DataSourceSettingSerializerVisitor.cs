/*
 * Maps each domain setting to a new serialization-model object, with one Visit overload per
 * setting interface. Each setting's Accept call selects the right overload, and the converters in
 * this folder run it over whole setting lists.
 */
using System.Linq;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.UI.DataSource.Settings;

namespace ObmeDor.UI.Resources.Serialization.Converters;

/// <summary>
/// The class holds no state, so each Visit depends only on its argument and the same instance can
/// handle any number of settings.
/// </summary>
public class DataSourceSettingSerializerVisitor : IDataSourceSettingVisitor<ISDataSourceSetting>
{
	public ISDataSourceSetting Visit(IDataSourceStringSetting stringSetting)
	{
		return new SDataSourceStringSetting
			   {
				   Key = stringSetting.Key,
				   Value = stringSetting.Value,
			   };
	}

	/// <summary>
	/// The password value is copied unchanged into the model; nothing here encrypts or masks it.
	/// </summary>
	public ISDataSourceSetting Visit(IDataSourcePasswordSetting passwordSetting)
	{
		return new SDataSourcePasswordSetting
			   {
				   Key = passwordSetting.Key,
				   Value = passwordSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceCharacterSetting characterSetting)
	{
		return new SDataSourceCharacterSetting
			   {
				   Key = characterSetting.Key,
				   Value = characterSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceBooleanSetting booleanSetting)
	{
		return new SDataSourceBooleanSetting
			   {
				   Key = booleanSetting.Key,
				   Value = booleanSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceFileSetting fileSetting)
	{
		return new SDataSourceFileSetting
			   {
				   Key = fileSetting.Key,
				   Value = fileSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceLongSetting longSetting)
	{
		return new SDataSourceLongSetting
			   {
				   Key = longSetting.Key,
				   Value = longSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceDateTimeSetting dateTimeSetting)
	{
		return new SDataSourceDateTimeSetting
			   {
				   Key = dateTimeSetting.Key,
				   Value = dateTimeSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceEnumSetting enumSetting)
	{
		// Caption is written alongside the value so the deserializer can rebuild the enum setting
		// with its label.
		return new SDataSourceEnumSetting
			   {
				   Key = enumSetting.Key,
				   Caption = enumSetting.Caption,
				   Value = enumSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceStringListSetting stringListSetting)
	{
		// ToList copies the current values at serialization time, so later changes to the domain
		// setting do not alter the model.
		return new SDataSourceStringListSetting
			   {
				   Key = stringListSetting.Key,
				   Value = stringListSetting.Value.ToList(),
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting)
	{
		// The optioned settings store a caption as well as the value, just as the enum setting
		// does.
		return new SDataSourceOptionedCharacterSetting
			   {
				   Key = optionedCharacterSetting.Key,
				   Caption = optionedCharacterSetting.Caption,
				   Value = optionedCharacterSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceOptionedLongSetting optionedLongSetting)
	{
		return new SDataSourceOptionedLongSetting
			   {
				   Key = optionedLongSetting.Key,
				   Caption = optionedLongSetting.Caption,
				   Value = optionedLongSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceOptionedStringSetting optionedStringSetting)
	{
		return new SDataSourceOptionedStringSetting
			   {
				   Key = optionedStringSetting.Key,
				   Caption = optionedStringSetting.Caption,
				   Value = optionedStringSetting.Value,
			   };
	}

	public ISDataSourceSetting Visit(IDataSourceOptionedStringListSetting optionedStringListSetting)
	{
		// Unlike the other optioned settings, this one has no top-level caption. Each option
		// carries its own caption and value in an SOptionedString, materialized with ToList.
		return new SDataSourceOptionedStringListSetting
			   {
				   Key = optionedStringListSetting.Key,
				   Value = optionedStringListSetting.Value
													.Select(s => new SOptionedString
																 {
																	 Caption = s.Caption,
																	 Value = s.Value,
																 }).ToList(),
			   };
	}
}
