using System;

namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// The older application settings (stored in the Config table), as ApplicationSettings.Current and the
    /// container's IApplicationSettings give them.
    /// </summary>
    public interface IApplicationSettings
    {
        Int32 PublicationMaxSlicerMembers { get; }
        String ApplicationName { get; }
        String ExternalUrl { get; }
        Int32 ConnectionTimeoutMinutes { get; }
        UInt32 DrillThroughRowLimit { get; }
        UInt32 DefaultHorizontalPageSize { get; }
        UInt32 DefaultVerticalPageSize { get; }
        Int32 NamedSetCellLimit { get; }
        Int32 SlicerComboBoxLimit { get; }
        Int32 MaxConnectionPoolSize { get; }
        Int32 DatabaseCommandTimeoutSeconds { get; }
        /// <summary>Comma-separated names of the servers that run background tasks.</summary>
        String BackgroundTaskServers { get; }
    }
}
