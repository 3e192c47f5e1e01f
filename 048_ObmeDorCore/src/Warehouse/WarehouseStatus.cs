using System;

namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// What the warehouse reports about itself: who may own it, whether it is initialized and the version it stores.
    /// </summary>
    public record WarehouseStatus(WarehouseOwnershipStatus OwnershipStatus, bool IsInitialized, Version WarehouseVersion)
    {
        public static WarehouseStatus HasExternalData { get; } = new WarehouseStatus(WarehouseOwnershipStatus.HasExternalData, false, null);
        public static WarehouseStatus Occupied { get; } = new WarehouseStatus(WarehouseOwnershipStatus.Occupied, false, null);
    }
}
