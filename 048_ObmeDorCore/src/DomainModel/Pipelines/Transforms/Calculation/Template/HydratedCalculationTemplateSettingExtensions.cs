/*
 * Gives both hydrated and stored settings one dispatch point. Match returns the result of the
 * handler for the setting's kind, and Switch runs the matching action. The hydrated versions test
 * the expression and array wrapper interfaces, but the concrete parameter, column and enum
 * classes, because those classes serve as their own hydrated form. The stored version tests only
 * concrete state classes. Any other type, and null, reaches the default branch and throws
 * ArgumentOutOfRangeException.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	public static class HydratedCalculationTemplateSettingExtensions
	{
		/// <summary>
		/// InstantHandle marks each handler as called, if at all, before the method returns, and
		/// never stored.
		/// </summary>
		public static T Match<T>(
			this IHydratedCalculationTemplateSetting setting,
			[InstantHandle] Func<IHydratedCalculationTemplateExpressionSetting, T> expression,
			[InstantHandle] Func<CalculationTemplateParameterSetting, T> parameter,
			[InstantHandle] Func<CalculationTemplateColumnSetting, T> column,
			[InstantHandle] Func<CalculationTemplateEnumSetting, T> @enum,
			[InstantHandle] Func<IHydratedCalculationTemplateArraySetting, T> array)
		{
			// Cases are checked top to bottom, so an object matching more than one case goes to
			// the first handler that fits.
			switch (setting)
			{
				case IHydratedCalculationTemplateExpressionSetting ws: return expression(ws);
				case CalculationTemplateParameterSetting ds: return parameter(ds);
				case CalculationTemplateColumnSetting ps: return column(ps);
				case CalculationTemplateEnumSetting enumSetting: return @enum(enumSetting);
				case IHydratedCalculationTemplateArraySetting arraySetting: return array(arraySetting);
				default: throw new ArgumentOutOfRangeException(nameof(setting));
			}
		}

		public static void Switch(
			this IHydratedCalculationTemplateSetting setting,
			[InstantHandle] Action<IHydratedCalculationTemplateExpressionSetting> expression,
			[InstantHandle] Action<CalculationTemplateParameterSetting> parameter,
			[InstantHandle] Action<CalculationTemplateColumnSetting> column,
			[InstantHandle] Action<CalculationTemplateEnumSetting> @enum,
			[InstantHandle] Action<IHydratedCalculationTemplateArraySetting> array)
		{
			// This follows the same case order and the same throwing fallback as Match, for
			// handlers that return nothing.
			switch (setting)
			{
				case IHydratedCalculationTemplateExpressionSetting ws:
					expression(ws);
					break;
				case CalculationTemplateParameterSetting ds:
					parameter(ds);
					break;
				case CalculationTemplateColumnSetting ps:
					column(ps);
					break;
				case CalculationTemplateEnumSetting enumSetting:
					@enum(enumSetting);
					break;
				case IHydratedCalculationTemplateArraySetting arraySetting:
					array(arraySetting);
					break;
				default: throw new ArgumentOutOfRangeException(nameof(setting));
			}
		}
	}

	public static class CalculationTemplateSettingExtensions
	{
		public static T Match<T>(
			this ICalculationTemplateSetting state,
			[InstantHandle] Func<CalculationTemplateExpressionSetting, T> expression,
			[InstantHandle] Func<CalculationTemplateParameterSetting, T> parameter,
			[InstantHandle] Func<CalculationTemplateColumnSetting, T> column,
			[InstantHandle] Func<CalculationTemplateEnumSetting, T> @enum,
			[InstantHandle] Func<CalculationTemplateArraySetting, T> array)
		{
			// CalculationTemplateSettingHydrater uses this to choose each setting's hydrated form.
			// A new state class has to be added here, or it falls to the throwing default.
			switch (state)
			{
				case CalculationTemplateExpressionSetting ws: return expression(ws);
				case CalculationTemplateParameterSetting ds: return parameter(ds);
				case CalculationTemplateColumnSetting ps: return column(ps);
				case CalculationTemplateEnumSetting enumSetting: return @enum(enumSetting);
				case CalculationTemplateArraySetting arraySetting: return array(arraySetting);
				default: throw new ArgumentOutOfRangeException(nameof(state));
			}
		}
	}
}
