/*
 * Groups connection-test results into one value that rejects an empty set or repeated keys, and
 * reports whether any test did not succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.Core.Source;

public class CompositeTestConnectionResult
{
    public CompositeTestConnectionResult(IEnumerable<TestConnectionResult> results)
    {
        // Materialized once so both checks and later reads see the same items.
        Results = results.ToList();
        if (Results.None()) throw new ArgumentException("Cannot be empty", nameof(results));
        if (Results.ContainsDuplicates(r => r.Key)) throw new ArgumentException("Contains duplicate key", nameof(results));
    }

    public IEnumerable<TestConnectionResult> Results { get; }

    public bool AnyFailed => Results.Any(r => !r.WasSuccessful());
}
