namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of the configuration a REST transform holds; each endpoint kind has its own record.
    /// </summary>
    public interface IRestSettingsConfigurationSummary
    {
    }
}
