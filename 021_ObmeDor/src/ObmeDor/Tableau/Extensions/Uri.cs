/*
 * Wraps System.Uri.TryCreate as an F# option: Some holding the parsed Uri when the string parses
 * for the given kind, otherwise None, including for null.
 */
using System;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Extensions
{
    public static class Uri
    {
        public static FSharpOption<System.Uri> tryCreate(UriKind kind, string potentialUri)
        {
            System.Uri v;
            if (System.Uri.TryCreate(potentialUri, kind, out v))
            {
                return FSharpOption<System.Uri>.Some(v);
            }
            return FSharpOption<System.Uri>.None;
        }
    }
}
