/*
 * A plain IApplicationSettings implementation with a settable auto-property for each setting,
 * usable with ApplicationSettings.Override in place of the persisted settings.
 */
using System;

namespace GarmeFen.Core.Settings
{
    [Obsolete]
    public class SimpleApplicationSettings : IApplicationSettings
    {
        public Int32 PublicationMaxSlicerMembers { get; set; }
        public String ApplicationName { get; set; }
        public String ExternalUrl { get; set; }
        public Int32 ConnectionTimeoutMinutes { get; set; }
        /// <summary>
        /// The row limit and page sizes are UInt32, so they cannot hold negative values; the other
        /// numeric settings are Int32.
        /// </summary>
        public UInt32 DrillThroughRowLimit { get; set; }
        public UInt32 DefaultHorizontalPageSize { get; set; }
        public UInt32 DefaultVerticalPageSize { get; set; }
        public Int32 NamedSetCellLimit { get; set; }
        public Int32 SlicerComboBoxLimit { get; set; }
        public Int32 MaxConnectionPoolSize { get; set; }
        public Int32 DatabaseCommandTimeoutSeconds { get; set; }
        public String BackgroundTaskServers { get; set; }
    }
}
