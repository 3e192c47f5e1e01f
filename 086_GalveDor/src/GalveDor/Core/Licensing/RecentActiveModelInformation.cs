/*
 * Recent model records for a machine report: each model's name, last processing time, and data
 * sources with their type and optional gateway use.
 */
using System;

namespace GalveDor.Core.Licensing
{
    public class RecentActiveModelInformation
    {
        public string Name;

        public DateTime LastProcessedTime { get; set; }

        public DataSourceInformation[] DataSources { get; set; }
    }

    public class DataSourceInformation
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public bool? UsesGateway { get; set; }
    }
}
