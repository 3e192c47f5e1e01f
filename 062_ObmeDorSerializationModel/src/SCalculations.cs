/*
 * Sealed calculation kinds matched by SCalculationExtensions.Match: a SQL expression, a time-zone
 * conversion of one input column, and a template-based calculation.
 */
namespace ObmeDor.SerializationModel
{
	public sealed class SSqlExpressionCalculation : SCalculation
	{
		public string Expression { get; set; }
		public SCalculationType CalculationType { get; set; }
		public string IncrementalOverrideCondition { get; set; }
		public string Prompt { get; set; }
	}

	public sealed class STimeZoneConversionCalculation : SCalculation
	{
		public SColumnReference InputColumn { get; set; }
		public SCalculationTimeZoneSource SourceTimeZoneId { get; set; }
		public SCalculationTimeZoneSource TargetTimeZoneId { get; set; }
	}

	public sealed class STemplateCalculation : SCalculation
	{
		public string TemplateId { get; set; }
		/// <summary>
		/// Settings has no initializer, so it stays null until assigned.
		/// </summary>
		public IList<STemplateCalculationSetting> Settings { get; set; }
	}
}
