// Part of the WampSharp stand-in (not served here): the wire format, this stand-in's own. Every message
// is one JSON object whose "t" names its kind; over a WebSocket each is one text message.
//
//   client -> router                                   router -> client
//   hello        realm, authmethods, authid             welcome      session, details
//   authenticate signature                              challenge    authmethod
//   abort        reason, message                        abort        reason, message
//   goodbye      reason, message                        goodbye      reason, message
//   register     req, procedure                         registered   req, reg
//   unregister   req, reg                               unregistered req
//   call         req, procedure, args, kwargs           result       req, args, kwargs
//   cancel       req                                    invocation   req, reg, args, kwargs
//   yield        req (of the invocation), args, kwargs  interrupt    req (of the invocation)
//   subscribe    req, topic                             subscribed   req, sub
//   unsubscribe  req, sub                               unsubscribed req
//   publish      req, topic, args, kwargs, exclude_me   published    req, pub
//   error        req (of the invocation), uri, ...      event        sub, pub, args, kwargs
//                                                       error        req, uri, details, args, kwargs
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WampSharp.Core.Listener
{
    public static class WampMessages
    {
        public const string Hello = "hello";
        public const string Welcome = "welcome";
        public const string Challenge = "challenge";
        public const string Authenticate = "authenticate";
        public const string Abort = "abort";
        public const string Goodbye = "goodbye";
        public const string Error = "error";
        public const string Register = "register";
        public const string Registered = "registered";
        public const string Unregister = "unregister";
        public const string Unregistered = "unregistered";
        public const string Call = "call";
        public const string Cancel = "cancel";
        public const string Result = "result";
        public const string Invocation = "invocation";
        public const string Interrupt = "interrupt";
        public const string Yield = "yield";
        public const string Subscribe = "subscribe";
        public const string Subscribed = "subscribed";
        public const string Unsubscribe = "unsubscribe";
        public const string Unsubscribed = "unsubscribed";
        public const string Publish = "publish";
        public const string Published = "published";
        public const string Event = "event";

        public static JObject Create(string type, object fields = null)
        {
            var message = fields == null ? new JObject() : JObject.FromObject(fields);
            message.AddFirst(new JProperty("t", type));
            return message;
        }

        public static string TypeOf(JObject message) => (string)message["t"];

        public static long Long(JObject message, string field) => (long?)message[field] ?? 0;

        public static string Text(JObject message, string field) => (string)message[field];

        public static string Serialize(JObject message) => message.ToString(Formatting.None);

        /// <summary>Parses one text message; dates stay strings so that the receiver's serializer reads them.</summary>
        public static JObject Parse(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }
    }
}
