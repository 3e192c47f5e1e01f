/*
 * Provides exhaustive handling of the two timestamp record kinds. Match returns the value produced
 * by the handler for the invalid or the valid case, while Switch runs an action for that case.
 * Null and any other implementation of the interface match neither type pattern, so both methods
 * throw ArgumentOutOfRangeException for them.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.IncrementalLoad
{
    public static class WarehousePipelineTimestampExtensions
    {
        public static T Match<T>(this IWarehousePipelineTimestamp incrementalLoadSettings, 
            [InstantHandle] Func<InvalidWarehousePipelineTimestamp, T> invalidPipelineTimestamp, 
            [InstantHandle] Func<ValidWarehousePipelineTimestamp,T> validPipelineTimestamp)
        {
            switch (incrementalLoadSettings)
            {
                case InvalidWarehousePipelineTimestamp i:
                    return invalidPipelineTimestamp(i);
                case ValidWarehousePipelineTimestamp v:
                    return validPipelineTimestamp(v);
                default:
                    // This branch is reached for null as well, since type patterns never match
                    // null.
                    throw new ArgumentOutOfRangeException(nameof(incrementalLoadSettings));
            }
        }

        public static void Switch(this IWarehousePipelineTimestamp incrementalLoadSettings,
            [InstantHandle] Action<InvalidWarehousePipelineTimestamp> invalidPipelineTimestamp,
            [InstantHandle] Action<ValidWarehousePipelineTimestamp> validPipelineTimestamp)
        {
            switch (incrementalLoadSettings)
            {
                case InvalidWarehousePipelineTimestamp i:
                    invalidPipelineTimestamp(i);
                    return;
                case ValidWarehousePipelineTimestamp v:
                    validPipelineTimestamp(v);
                    return;
                default:
                    // Switch fails in the same way Match does, so both give callers the same
                    // guarantee that exactly one handler runs.
                    throw new ArgumentOutOfRangeException(nameof(incrementalLoadSettings));
            }
        }
    }
}
