/*
 * An exception that keeps a WAMP error's URI, arguments, details and keywords, and builds its
 * message from them. The base constructor call joins the parts from WampExceptionParts with
 * newlines, so the message is built before the properties are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;
using static System.Environment;

namespace Pelvazo.Wamp;

public class VerboseWampException : Exception
{
    public string ErrorUri { get; }

    public IReadOnlyList<object> Args { get; }

    public IDictionary<string, object> Details { get; }

    public IDictionary<string, object> Keywords { get; }

    /// <summary>
    /// The message lists the error URI with its arguments, details and keywords, one part a line.
    /// </summary>
    public VerboseWampException(string errorUri, IReadOnlyList<object> args, IDictionary<string, object> details,
        IDictionary<string, object> keywords, Exception innerException)
        : base(string.Join(NewLine, WampExceptionParts(errorUri, args, details, keywords)), innerException)
    {
        ErrorUri = errorUri;
        Args = args;
        Details = details;
        Keywords = keywords;
    }

    /// <summary>
    /// The first part is always yielded. The details and keywords lines appear only when non-empty,
    /// so with no args, details or keywords the message is just "Wamp Exception " plus the URI.
    /// </summary>
    static IEnumerable<string> WampExceptionParts(string errorUri, IReadOnlyList<object> args, IDictionary<string, object> details, IDictionary<string, object> keywords)
    {
        var awe = $"Wamp Exception {errorUri}";

        // Any throws on a null collection, so args, details and keywords must all be non-null.
        if (args.Any())
        {
            awe += ": " + args.Join("; ", a => a.ToString());
        }

        yield return awe;

        if (details.Any())
        {
            yield return "Additional Details: " + details.Join("; ", d => $"{d.Key}:{d.Value}");
        }

        if (keywords.Any())
        {
            yield return "Keywords: " + keywords.Join("; ", k => $"{k.Key}:{k.Value}");
        }
    }
}
