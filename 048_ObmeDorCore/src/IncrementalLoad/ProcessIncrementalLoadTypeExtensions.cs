/*
 * Maps between IncrementalLoadType and ProcessIncrementalLoadType in both directions. AddAndUpdate
 * maps to AddAndUpdate, and Add maps to AddOnly; any other value throws.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.IncrementalLoad
{
    public static class ProcessIncrementalLoadTypeExtensions
    {
        public static ProcessIncrementalLoadType ToProcessIncrementalLoadType(this IncrementalLoadType incrementalLoadType)
        {
            switch (incrementalLoadType)
            {
                case IncrementalLoadType.AddAndUpdate:
                    return ProcessIncrementalLoadType.AddAndUpdate;
                case IncrementalLoadType.Add:
                    return ProcessIncrementalLoadType.AddOnly;
                default:
                    // Any IncrementalLoadType value other than AddAndUpdate or Add throws
                    // ArgumentOutOfRangeException, with the offending value included.
                    throw new ArgumentOutOfRangeException(nameof(incrementalLoadType), incrementalLoadType, "Unrecognized IncrementalLoadType");
            }
        }

        public static IncrementalLoadType ToIncrementalLoadType(this ProcessIncrementalLoadType processIncrementalLoadType)
        {
            switch (processIncrementalLoadType)
            {
                case ProcessIncrementalLoadType.AddAndUpdate:
                    return IncrementalLoadType.AddAndUpdate;
                case ProcessIncrementalLoadType.AddOnly:
                    return IncrementalLoadType.Add;
                // ProcessIncrementalLoadType.FullLoad has no IncrementalLoadType counterpart, so
                // it reaches this branch and throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(processIncrementalLoadType), processIncrementalLoadType, "Unrecognized ProcessIncrementalLoadType");
            }
        }
    }
}
