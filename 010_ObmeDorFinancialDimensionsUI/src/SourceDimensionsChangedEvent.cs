using Pelvazo.Web.Core.Api;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// Tells the client that a data source's dimensions of one type were refreshed, so it lists them again.
    /// </summary>
    public class SourceDimensionsChangedEvent : IClientEvent
    {
        public SourceDimensionsChangedEvent(string sourceDimensionType)
        {
            SourceDimensionType = sourceDimensionType;
        }

        public string SourceDimensionType { get; }
    }
}
