using System;
using System.Collections.Generic;

namespace Pelvazo.DataGateway.Api
{
    /// <summary>
    /// Options sent with a create-process call. Lines inside a method already carry their own
    /// comments, so this class comment covers only what the type carries. NugetSources is read as
    /// groups of ordered source lists, and DataSourceProcessId and ProcessId are separate members
    /// even though their summaries match, so set each one deliberately.
    /// </summary>
    public class CreateDataSourceProcessOptions
    {
        /// <summary>
        /// Gets or sets the realm id of the data source instance which will be communicated with by the data source process.
        /// </summary>
        public Guid DataSourceRealmId { get; set; }

        /// <summary>
        /// Gets or sets the logging authentication token used by the data source process to log data to the status service.
        /// </summary>
        public Guid LoggingAuthToken { get; set; }

        /// <summary>
        /// Gets or sets the data source processor architecture.
        /// </summary>
        public ProcessorArchitecture ProcessorArchitecture { get; set; }

        /// <summary>
        /// Gets or sets the data source package.
        /// </summary>
        public PackageName DataSourcePackage { get; set; }

        /// <summary>
        /// Gets or sets the nuget sources.  The outer list is a list of groups. Each group is an ordered set of locations
        /// to get packages from.
        /// </summary>
        public IReadOnlyList<PackageSourceGroup> NugetSources { get; set; }

        /// <summary>
        /// Gets or sets the connection timeout for the data source process.
        /// </summary>
        public int DataSourceProcessConnectionTimeout { get; set; }

        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        public Guid DataSourceProcessId { get; set; }

        /// <summary>
        /// Gets or sets the data source process package.
        /// </summary>
        public PackageName DataSourceProcessPackage { get; set; }

        /// <summary>
        /// Gets or sets the data source process UI culture.
        /// </summary>
        public string DataSourceProcessUICulture { get; set; }

        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        public Guid? ProcessId { get; set; }
    }
}
