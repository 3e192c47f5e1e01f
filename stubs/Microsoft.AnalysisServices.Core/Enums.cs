// Stand-in for Microsoft.AnalysisServices.Core (SSAS client object model base, not served), written from this code
// base's callers: enums and exceptions shared by AMO and TOM.
using System;

namespace Microsoft.AnalysisServices
{
    public enum UpdateOptions
    {
        Default = 0,
        ExpandFull = 1,
        AlterDependents = 2,
    }

    public enum CompatibilityMode
    {
        Unknown = 0,
        AnalysisServices = 1,
        PowerBI = 2,
        Excel = 3,
    }

    public enum StorageEngineUsed
    {
        InMemory = 0,
        Traditional = 1,
        TabularMetadata = 2,
    }

    public enum ServerMode
    {
        Default = 0,
        Multidimensional = 1,
        SharePoint = 2,
        Tabular = 3,
    }

    public enum ServerEdition
    {
        Standard = 0,
        Enterprise = 1,
        Developer = 2,
        Evaluation = 3,
        Express = 4,
        AnalysisServicesEnterprise = 5,
        AzureAnalysisServicesEnterprise = 6,
        AzureAnalysisServicesBackup = 7,
        AzureAnalysisServicesBackupV2 = 8,
        PowerBiPremium = 9,
        PowerBiPremiumPerUser = 10,
        Fabric = 11,
        SqlServer2022Enterprise = 12,
        SqlServer2025Enterprise = 13,
    }

    public class AmoException : Exception
    {
        public AmoException()
        {
        }

        public AmoException(string message) : base(message)
        {
        }

        public AmoException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>Thrown when no server answers a connection.</summary>
    public class ConnectionException : AmoException
    {
        public ConnectionException()
        {
        }

        public ConnectionException(string message) : base(message)
        {
        }

        public ConnectionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
