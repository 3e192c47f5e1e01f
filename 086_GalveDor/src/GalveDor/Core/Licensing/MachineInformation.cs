/*
 * Hashable snapshot of the host, server, database and usage figures attached to a license request.
 * Most values are nullable, so an unreported figure stays distinct from zero. Memory amounts and
 * processor speed are strings, so their format is whatever the producer wrote.
 * ModelDataLimitInformation describes one model's consumed, current and requested limits as
 * nullable longs, plus a flag for whether a change can be requested.
 */
using System;

namespace GalveDor.Core.Licensing
{
    public class MachineInformation : IHashable
    {
        public string FullyQualifiedDomainName { get; set; }

        public string FullyQualifiedHostName { get; set; }

        public string ProcessOwnerUserName { get; set; }
        public string LoggedInUserName { get; set; }

        public string NetBIOSHostName { get; set; }

        public string OSVersion { get; set; }

        public string DotNetVersion { get; set; }

        public bool? Is64BitOS { get; set; }

        public bool? Is64BitAppPool { get; set; }

        public string ProcessorName { get; set; }

        public string ProcessorMhz { get; set; }

        public int? ProcessorCount { get; set; }

        public string ApplicationPoolMemoryGB { get; set; }

        public string TotalSystemMemoryGB { get; set; }

        public string AvailableSystemMemoryGB { get; set; }

        public string[] LogicalDrives { get; set; }

        public EnvironmentType? EnvironmentType { get; set; }

        public bool? IsCloudInstance { get; set; }

        public string SqlServerVersion { get; set; }

        public string SqlServerName { get; set; }

        public string SqlDatabaseName { get; set; }

        public string DatabaseId { get; set; }

        public string ProductVersion { get; set; }

        public string ProductKey { get; set; }

        public int? DesignerCount { get; set; }

        public int? ConsumerCount { get; set; }

        /// <summary>
        /// Unlike the nullable counts above, this is a plain int and reads 0 when unset.
        /// </summary>
        [Obsolete]
        public int UserCount { get; set; }

        [Obsolete]
        public int ViewerCount { get; set; }

        public bool? IsWebFarmEnabled { get; set; }

        public int? WebFarmNodeCount { get; set; }

        /// <summary>
        /// These sizes are int?, so each holds at most 2,147,483,647.
        /// </summary>
        public int? WarehouseSizeMB { get; set; }

        public int? StagingTablesSizeMB { get; set; }

        public int? MaterializedWarehouseTablesSizeMB { get; set; }

        /// <summary>
        /// These arrays are null until set, not empty.
        /// </summary>
        public RecentActiveModelInformation[] RecentActiveModels { get; set; }

        public ModelDataLimitInformation[] ModelDataLimitInfo { get; set; }

        public int? RecentActiveLicensedDataSourcesCount { get; set; }

        public string Hash { get; set; }
    }

    public class ModelDataLimitInformation
    {
        public string ModelName { get; set; }

        public string DatabaseName { get; set; }

        public long? ConsumedMb { get; set; }

        public long? CurrentLimitMb { get; set; }

        public long? RequestedLimitMb { get; set; }

        public bool CanRequestLimitChange { get; set; }
    }
}
