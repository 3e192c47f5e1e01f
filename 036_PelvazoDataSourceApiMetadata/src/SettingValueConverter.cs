/*
 * Checks that a raw setting value already has the expected runtime type and returns it typed.
 * Otherwise it throws with the property name in the message. Only ConvertToLong accepts null,
 * which gives 0.
 */
using System;

namespace Pelvazo.DataSource.Api.Metadata;

public class SettingValueConverter : ISettingValueConverter
{
	public long ConvertToLong(object value, string valuePropertyName)
	{
		if (value == null)
			return 0;

		// Only a boxed long passes; an int is not widened and throws.
		if (value is long vlong)
			return vlong;

		throw new ArgumentException($"Invalid type in {valuePropertyName}");
	}

	public char ConvertToChar(string value, string valueProperty)
	{
		// An empty string or "ab" throws FormatException.
		if (value.Length != 1)
			throw new FormatException($"{valueProperty} must be a string of length 1 for character setting types");

		return value[0];
	}

	public string ConvertToString(object value, string valueProperty)
	{
		if (value is string vString)
			return vString;

		throw new ArgumentException($"Invalid type in {valueProperty}");
	}

	public bool ConvertToBool(object value, string propertyName)
	{
		if (value is bool vBool)
			return vBool;

		throw new ArgumentException($"Invalid type in {propertyName}");
	}
}
