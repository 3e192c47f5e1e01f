/*
 * Holds the string keys used for exception data.
 */
using Newtonsoft.Json;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using WampSharp.V2;
using WampSharp.V2.Client;
using Newtonsoft.Json.Linq;
using System.Net.WebSockets;
using WampSharp.V2.Realm;
using Pelvazo.Threading;
using Pelvazo.Wamp.Dto;
using Serilog;
using Serilog.Events;
using WampSharp.V2.Core.Contracts;

namespace Pelvazo.Wamp;

internal static class PelvazoWampExceptionKeys
{
    /// <summary>
    /// Because each value comes from nameof, it equals its constant's own name, so ExceptionType is
    /// "ExceptionType" and the keys stay in step with renames.
    /// </summary>
    public const string ExceptionStackTrace = nameof(ExceptionStackTrace);
    public const string ExceptionMessage = nameof(ExceptionMessage);
    public const string ExceptionType = nameof(ExceptionType);
    public const string ExceptionProperties = nameof(ExceptionProperties);
    public const string AllExceptions = nameof(AllExceptions);
}
