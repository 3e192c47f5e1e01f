/*
 * An exception whose message joins the given package Ids with commas; for example, "A" and "B"
 * become "A, B" inside the quotes.
 */
using System.Collections.Generic;

namespace ObmeDor.NuGet;

public class NoCompatiblePackagesFoundException : System.Exception
{
    public NoCompatiblePackagesFoundException(IEnumerable<string> packageIds)
        : base("No compatible versions of \"" +
               string.Join(", ", packageIds) +
               "\" could be found in the provided NuGet sources. " +
               "Please check your connection.")
    {
    }
}
