namespace ObmeDor.CalculationTemplates.Metadata
{
	/// <summary>
	/// The metadata of a calculation template, as <see cref="CalculationTemplateMetadataModel"/> holds it.
	/// </summary>
	public interface ICalculationTemplateMetadataModel
	{
	}
}
