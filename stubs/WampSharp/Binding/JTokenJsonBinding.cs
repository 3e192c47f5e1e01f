// Part of the WampSharp stand-in (not served here): the JSON binding; messages are JSON objects (in
// memory) or their text (over a WebSocket).
using Newtonsoft.Json;
using WampSharp.V2.Binding;

namespace WampSharp.Binding
{
    public class JTokenJsonBinding : IWampBinding
    {
        public const string SubProtocol = "wamp.lite.json";

        public JTokenJsonBinding() : this(JsonSerializer.CreateDefault())
        {
        }

        public JTokenJsonBinding(JsonSerializer serializer)
        {
            Serializer = serializer ?? JsonSerializer.CreateDefault();
        }

        public string Name => SubProtocol;

        public JsonSerializer Serializer { get; }
    }
}
