/*
 * Thrown by RestrictedPathCombiner when a combined path leaves its base.
 */
using System;

namespace ObmeDor.UI.Helper
{
    public class InvalidPathException : Exception
    {
    }
}
