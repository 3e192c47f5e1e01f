/*
 * Holds a list that pairs configuration ids with the NodaTime instant each one was last processed.
 * The list starts empty rather than null.
 */
using System.Collections.Generic;

using NodaTime;

using System;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources
{
    public class ConfigurationLastProcessedTimes
    {
        public List<ConfigurationLastProcessedTime> ProcessedTimes { get; set; } = new List<ConfigurationLastProcessedTime>();
    }

    public class ConfigurationLastProcessedTime
    {
        public Guid ConfigurationId { get; set; }
        public Instant LastProcessed { get; set; }
    }
}
