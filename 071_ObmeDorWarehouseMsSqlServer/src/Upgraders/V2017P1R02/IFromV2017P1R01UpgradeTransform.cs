namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R02;

/// <summary>
/// The transform the 2017.01.02 table upgrader applies to each loader summary; implemented by
/// <see cref="FromV2017P1R01UpgradeTransform"/>, which the upgrader runs as an IJObjectUpgradeTransform.
/// </summary>
public interface IFromV2017P1R01UpgradeTransform
{
}
