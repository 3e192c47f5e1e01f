/*
 * Gives SCalculation a Match method that calls exactly one of three callbacks, chosen by the
 * calculation's runtime type, and returns that callback's result.
 */
using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel;

public static class SCalculationExtensions
{
	[Pure]
	public static T Match<T>(
		this SCalculation calculation,
		[InstantHandle] global::System.Func<SSqlExpressionCalculation, T> sqlExpression,
		[InstantHandle] global::System.Func<STimeZoneConversionCalculation, T> timeZoneConversion,
		[InstantHandle] global::System.Func<STemplateCalculation, T> template)
	{
		// Each as-cast gives null on a mismatch, so the first matching subtype wins. A null
		// calculation or an unlisted subclass reaches the throw, so a new calculation kind needs
		// its own parameter and branch here.
		return
			(calculation as SSqlExpressionCalculation) is var ssqlexpressioncalculation && ssqlexpressioncalculation != null ? sqlExpression(ssqlexpressioncalculation) :
			(calculation as STimeZoneConversionCalculation) is var stimezoneconversioncalculation && stimezoneconversioncalculation != null ? timeZoneConversion(stimezoneconversioncalculation) :
			(calculation as STemplateCalculation) is var stemplatecalculation && stemplatecalculation != null ?
				template(stemplatecalculation) :
			throw new global::System.ArgumentOutOfRangeException(nameof(calculation));
	}
}
