/*
 * Holds one diagnostic snapshot of a server: host and process details, hardware, SQL Server and
 * database identity, licensing and usage counts, warehouse sizes, and changed settings and
 * component versions. Every property is `required`, so an object initializer must assign all of
 * them. For the nullable ones, null is still an allowed value.
 */
using System;
using System.Collections.Generic;
using GalveDor.Core.Licensing;

namespace GarmeFen.Portal.Models.Diagnostics
{
    public record ServerInformation
    {
        /// <summary>
        /// Two timestamps are kept, one in UTC and one in server time. The type does not check or
        /// convert their DateTimeKind.
        /// </summary>
        public required DateTime TimeStampUtc { get; set; }
        public required DateTime TimeStampServer { get; set; }
        public required string MarketingVersion { get; set; }
        public required string HostUrl { get; set; }
        public required string FullyQualifiedDomainName { get; set; }
        public required string FullyQualifiedHostName { get; set; }
        public required string ProcessOwnerUserName { get; set; }
        public required string LoggedInUserName { get; set; }
        
        public required string NetBIOSHostName { get; set; }
        public required string OSVersion { get; set; }
        public required string DotNetVersion { get; set; }
        public required string ProcessorName { get; set; }
        /// <summary>
        /// The CPU speed and memory figures are strings rather than numbers, so whoever fills the
        /// record decides their formatting. Only the MHz and GB in the names give the unit.
        /// </summary>
        public required string ProcessorMhz { get; set; }
        /// <summary>
        /// `required` only forces an assignment, so setting null here is still valid.
        /// </summary>
        public required int? ProcessorCount { get; set; }
        public required string ApplicationPoolMemoryGB { get; set; }
        public required string TotalSystemMemoryGB { get; set; }
        public required string AvailableSystemMemoryGB { get; set; }
        public required string[] LogicalDrives { get; set; }
        
        public required string SqlServerVersion { get; set; }
        public required string SqlServerName { get; set; }
        public required string SqlDatabaseName { get; set; }
        public required string DatabaseId { get; set; }
        public required string ProductVersion { get; set; }
        public required string ProductKey { get; set; }
        public required EnvironmentType? EnvironmentType { get; set; }
        
        public required bool? Is64BitOS { get; set; }
        public required bool? Is64BitAppPool { get; set; }
        public required bool? IsCloudInstance { get; set; }
        public required bool? IsWebFarmEnabled { get; set; }
        
        public required int? DesignerCount { get; set; }
        public required int? ConsumerCount { get; set; }
        public required int? WebFarmNodeCount { get; set; }

        public required int? WarehouseSizeMB { get; set; }
        public required int? StagingTablesSizeMB { get; set; }
        public required int? MaterializedWarehouseTablesSizeMB { get; set; }
        
        public required int? RecentActiveLicensedDataSourcesCount { get; set; }
        /// <summary>
        /// Record equality compares arrays and dictionaries by reference. Two snapshots with
        /// identical contents in separate collections are therefore not equal.
        /// </summary>
        public required RecentActiveModelInformation[] RecentActiveModels { get; set; }

        public required ModelDataLimitInformation[] ModelDataLimitInfo { get; set; }
        
        /// <summary>
        /// Exposed through read-only interfaces, but the setter can still replace the whole
        /// dictionary.
        /// </summary>
        public required IReadOnlyDictionary<string, bool> ModifiedFeatureSwitches { get; set; }
        public required IReadOnlyDictionary<string, string> ModifiedAppSettings { get; set; }

        public required IReadOnlyDictionary<string, string> GatewayVersions { get; set; }
        public required IReadOnlyDictionary<string, string> DataSourceVersions { get; set; }
    }
}
