using System;
using Pelvazo.Attributes;

namespace ObmeDor.CalculationTemplates.Metadata.Settings;

/// <summary>
/// Provides extension methods for working with calculation template setting metadata.
/// </summary>
public static class CalculationTemplateSettingMetadataExtensions
{
	/// <summary>
	/// Applies one of the specified actions based on the type of calculation template setting metadata.
	/// </summary>
	/// <typeparam name="T">The type returned by the selected action.</typeparam>
	/// <param name="metadata">The metadata instance to match against the provided actions.</param>
	/// <param name="expression">An action to execute if the metadata is an expression-based setting.</param>
	/// <param name="parameter">An action to execute if the metadata is a parameter-based setting.</param>
	/// <param name="column">An action to execute if the metadata is a column-based setting.</param>
	/// <param name="enum">An action to execute if the metadata is an enum-based setting.</param>
	/// <param name="array">An action to execute if the metadata is an array-based setting.</param>
	/// <returns>The result of the action executed for the matching metadata type.</returns>
	/// <exception cref="ArgumentOutOfRangeException">Thrown if the metadata is not of a recognized type.</exception>
	public static T Match<T>(
		this ICalculationTemplateSettingMetadata metadata,
		[InstantHandle] Func<IExpressionCalculationTemplateSettingMetadata, T> expression,
		[InstantHandle] Func<IParameterCalculationTemplateSettingMetadata, T> parameter,
		[InstantHandle] Func<IColumnCalculationTemplateSettingMetadata, T> column,
		[InstantHandle] Func<IEnumCalculationTemplateSettingMetadata, T> @enum,
		[InstantHandle] Func<IArrayCalculationTemplateSettingMetadata, T> array)
	{
		// Only one handler runs, picked by the first case whose interface the metadata implements.
		// A type implementing several of these interfaces goes to the earliest one, so reordering
		// the cases changes which handler it reaches.
		switch (metadata)
		{
			case IExpressionCalculationTemplateSettingMetadata exp:
				return expression(exp);
			case IParameterCalculationTemplateSettingMetadata param:
				return parameter(param);
			case IColumnCalculationTemplateSettingMetadata col:
				return column(col);
			case IEnumCalculationTemplateSettingMetadata e:
				return @enum(e);
			case IArrayCalculationTemplateSettingMetadata arr:
				return array(arr);
			// A null metadata matches no type pattern and lands here, as does any setting kind
			// without a case. A new kind of setting needs its own case and handler parameter
			// above.
			default:
				throw new ArgumentOutOfRangeException(nameof(metadata));
		}
	}
}
