namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;

/// <summary>
/// The system exchange rate type and currency; CurrencyCode is null when none is configured.
/// </summary>
public record CurrencyInformation(string RateType, string CurrencyCode);
