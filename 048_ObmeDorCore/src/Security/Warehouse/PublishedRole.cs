using System;

namespace ObmeDor.Core.Security.Warehouse
{
    /// <summary>
    /// A model role as published to the warehouse: its id, name and the SQL user made for it.
    /// </summary>
    public record PublishedRole(Guid RoleId, string RoleName, string SqlUserName);
}
