using Pelvazo.Serialization;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R02;

/// <summary>
/// This interface determines whether a row can and should be upgraded from 2017.01.00.00 to 2017.01.02.00.
/// </summary>
public interface IFromV2017P1R01CanUpgradeJudge
{
    /// <summary>
    /// Decides for each row, from its JSON, whether the upgrade applies.
    /// </summary>
    bool CanUpgrade(JsonObject json);
}
