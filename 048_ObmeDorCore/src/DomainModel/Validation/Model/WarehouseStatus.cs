/*
 * Holds one warehouse status snapshot read by the warehouse validation rules.
 */
using System;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// A non-null FailureMessage fails the read rule and makes the initialization rule return null.
/// </summary>
public record WarehouseStatus(WarehouseOwnershipStatus? OwnershipStatus, bool? IsInitialized, Version CurrentVersion, Version LatestVersion, string FailureMessage);
