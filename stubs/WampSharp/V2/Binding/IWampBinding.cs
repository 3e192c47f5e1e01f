// Part of the WampSharp stand-in (not served here): a binding names the WebSocket sub-protocol a
// connection speaks and the JSON serializer that turns call arguments into message values and back.
using Newtonsoft.Json;

namespace WampSharp.V2.Binding
{
    public interface IWampBinding
    {
        /// <summary>The WebSocket sub-protocol of this binding.</summary>
        string Name { get; }

        /// <summary>Serializes outgoing arguments and results and reads incoming ones.</summary>
        JsonSerializer Serializer { get; }
    }
}
