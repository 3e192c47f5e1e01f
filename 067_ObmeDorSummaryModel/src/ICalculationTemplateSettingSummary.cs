namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of one setting of a calculation template.
    /// </summary>
    public interface ICalculationTemplateSettingSummary
    {
    }
}
