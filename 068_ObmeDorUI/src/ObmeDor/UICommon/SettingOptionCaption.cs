/*
 * Pairs a setting value with a display caption; JsonIgnore keeps Caption out of JSON.
 */
using Newtonsoft.Json;
using ObmeDor.DataSource.Settings;

namespace ObmeDor.UICommon;

public class SettingOptionCaption : ISettingValue
{
	public SettingOptionCaption(object value, string caption)
	{
		Value = value;
		Caption = caption;
	}

	public object Value { get; }

	[JsonIgnore]
	public string Caption { get; }
}
