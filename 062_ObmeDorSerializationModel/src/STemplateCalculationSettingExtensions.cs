/*
 * Gives STemplateCalculationSetting a Match method that runs one of five callbacks, chosen by the
 * setting's runtime subtype, and returns that callback's result.
 */
using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel;

public static class STemplateCalculationSettingExtensions
{
	/// <summary>
	/// Extension method that operates on each case of a <see cref="STemplateCalculationSetting"/>
	/// in the same way that a null coalescing operator (a ?? b) operates on each case of
	/// a nullable type.
	/// </summary>
	public static T Match<T>(
		this STemplateCalculationSetting setting,
		[InstantHandle] global::System.Func<SExpressionTemplateCalculationSetting, T> expression,
		[InstantHandle] global::System.Func<SParameterTemplateCalculationSetting, T> parameter,
		[InstantHandle] global::System.Func<SColumnTemplateCalculationSetting, T> column,
		[InstantHandle] global::System.Func<SEnumTemplateCalculationSetting, T> @enum,
		[InstantHandle] global::System.Func<SArrayTemplateCalculationSetting, T> array) =>
		(setting as SExpressionTemplateCalculationSetting) is var sexpressiontemplatecalculationsetting && sexpressiontemplatecalculationsetting != null ? expression(sexpressiontemplatecalculationsetting) :
		(setting as SParameterTemplateCalculationSetting) is var sparametertemplatecalculationsetting && sparametertemplatecalculationsetting != null ? parameter(sparametertemplatecalculationsetting) :
		(setting as SColumnTemplateCalculationSetting) is var scolumntemplatecalculationsetting && scolumntemplatecalculationsetting != null ? column(scolumntemplatecalculationsetting) :
		(setting as SEnumTemplateCalculationSetting) is var senumtemplatecalculationsetting && senumtemplatecalculationsetting != null ? @enum(senumtemplatecalculationsetting) :
		(setting as SArrayTemplateCalculationSetting) is var sarraytemplatecalculationsetting && sarraytemplatecalculationsetting != null ?
			array(sarraytemplatecalculationsetting) :
		throw new global::System.ArgumentOutOfRangeException(nameof(setting));
}
