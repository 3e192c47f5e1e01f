/*
 * Dispatches on the concrete type of incremental load settings, treating the four settings types
 * as a closed set of cases. Switch runs one action and Match returns one function's result. Both
 * try FullLoad, Timestamp, Partitioned and OneTime in that order and call only the first match.
 * Null settings, or any other implementation of IIncrementalLoadSettings, throw
 * ArgumentOutOfRangeException, so a new settings type needs a branch in both methods.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.IncrementalLoad
{
    public static class IncrementalLoadSettingsExtensions
    {
        public static void Switch(this IIncrementalLoadSettings incrementalLoadSettings, [InstantHandle] Action<FullLoadIncrementalLoadSettings> fullLoad, [InstantHandle] Action<TimestampIncrementalLoadSettings> timestampIncrementalLoad, [InstantHandle] Action<PartitionedIncrementalLoadSettings> partitionedIncrementalLoad, [InstantHandle] Action<OneTimeIncrementalLoadSettings> oneTimeLoad)
        {
            // The as casts give null both for a different type and for null input, so a null
            // argument passes every check and reaches the throw.
            var match = incrementalLoadSettings as FullLoadIncrementalLoadSettings;
            if (match != null)
            {
                fullLoad(match);
                return;
            }
            var incrementalSettings = incrementalLoadSettings as TimestampIncrementalLoadSettings;
            if (incrementalSettings != null)
            {
                timestampIncrementalLoad(incrementalSettings);
                return;
            }
            var partitionedSettings = incrementalLoadSettings as PartitionedIncrementalLoadSettings;
            if (partitionedSettings != null)
            {
                partitionedIncrementalLoad(partitionedSettings);
                return;
            }
            var oneTimeLoadSettings = incrementalLoadSettings as OneTimeIncrementalLoadSettings;
            if (oneTimeLoadSettings != null)
            {
                oneTimeLoad(oneTimeLoadSettings);
                return;
            }
            throw new ArgumentOutOfRangeException(nameof(incrementalLoadSettings));
        }
        
        /// <summary>
        /// Match follows the same order and error rule as Switch, and the chosen handler's return
        /// value becomes the result. For example, Match(settings, f =&gt; 0, t =&gt; 1, p =&gt; 2,
        /// o =&gt; 3) gives 2 for partitioned settings.
        /// </summary>
        public static T Match<T>(this IIncrementalLoadSettings incrementalLoadSettings, [InstantHandle]Func<FullLoadIncrementalLoadSettings, T> fullLoad, [InstantHandle]Func<TimestampIncrementalLoadSettings, T> timestampIncrementalLoad, [InstantHandle]Func<PartitionedIncrementalLoadSettings, T> partitionedIncrementalLoad, [InstantHandle]Func<OneTimeIncrementalLoadSettings, T> oneTimeLoad)
        {
            var match = incrementalLoadSettings as FullLoadIncrementalLoadSettings;
            if (match != null)
            {
                return fullLoad(match);
            }
            var incrementalSettings = incrementalLoadSettings as TimestampIncrementalLoadSettings;
            if (incrementalSettings != null)
            {
                return timestampIncrementalLoad(incrementalSettings);
            }
            var partitionedSettings = incrementalLoadSettings as PartitionedIncrementalLoadSettings;
            if (partitionedSettings != null)
            {
                return partitionedIncrementalLoad(partitionedSettings);
            }
            var oneTimeLoadSettings = incrementalLoadSettings as OneTimeIncrementalLoadSettings;
            if (oneTimeLoadSettings != null)
            {
                return oneTimeLoad(oneTimeLoadSettings);
            }
            throw new ArgumentOutOfRangeException(nameof(incrementalLoadSettings));
        }
    }
}
