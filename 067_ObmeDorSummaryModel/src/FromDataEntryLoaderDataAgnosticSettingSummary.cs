namespace ObmeDor.SummaryModel
{/// <summary>
 /// Summary representation of a FromDataEntry loader configuration settings.
 /// </summary>
    public record FromDataEntryLoaderDataAgnosticSettingSummary() : ILoaderSettingSummary;
}
