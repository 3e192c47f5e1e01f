/*
 * MVC action results that write a value as indented JSON through a Newtonsoft serializer chosen at
 * construction. The non-generic class is a factory: each static method pairs the data with a
 * serializer built from one of the JsonSettings presets, and the Task overloads await the data
 * first. JsonNetResult<T> holds the data and serializer until MVC calls ExecuteResult, which sets
 * the JSON content type and serializes straight into the response's text writer.
 */
using Pelvazo.JsonSerialization;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using static System.Net.Mime.MediaTypeNames;

namespace Pelvazo.Web.Core.Mvc
{
    public class JsonNetResult : JsonNetResult<object>
    {
        public JsonNetResult(object data) : base(data)
        {
        }

        public JsonNetResult(object data, JsonSerializer serializer) : base(data, serializer)
        {
        }

        public static JsonNetResult CreateAnon(object data)
        {
            return new JsonNetResult(data, JsonSerializer.Create(JsonSettings.Clean));
        }

        public static JsonNetResult<T> Create<T>(T data)
        {
            return new JsonNetResult<T>(data);
        }

        public static async Task<JsonNetResult<T>> Create<T>(Task<T> data)
        {
            var d = await data;
            return new JsonNetResult<T>(d);
        }

        public static JsonNetResult<T> CreateForTypeScript<T>(T data)
        {
            return new JsonNetResult<T>(data, JsonSerializer.Create(JsonSettings.TypeScript));
        }

        public static async Task<JsonNetResult<T>> CreateForTypeScript<T>(Task<T> data)
        {
            var d = await data;
            return new JsonNetResult<T>(d, JsonSerializer.Create(JsonSettings.TypeScript));
        }

        public static JsonNetResult<T> CreateForClient<T>(T data)
        {
            return new JsonNetResult<T>(data, JsonSerializer.Create(JsonSettings.Client));
        }

        public static JsonNetResult<T> CreateClean<T>(T data)
        {
            return new JsonNetResult<T>(data, JsonSerializer.Create(JsonSettings.Clean));
        }

        public static JsonNetResult<T> CreateForApi<T>(T data)
        {
            // Starts from the Clean preset and sets a camel-case resolver on it, so a property
            // such as DisplayName is written as displayName.
            var settings = JsonSettings.Clean;
            settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            return new JsonNetResult<T>(data, JsonSerializer.Create(settings));
        }
    }

    public class JsonNetResult<T> : ActionResult
    {
        private T _data;
        private JsonSerializer _serializer;

        public JsonNetResult(T data, JsonSerializer serializer)
        {
            _data = data;
            _serializer = serializer;
        }

        /// <summary>
        /// Without an explicit serializer the Client preset is used, the same one CreateForClient
        /// passes.
        /// </summary>
        public JsonNetResult(T data) : this(data, JsonSerializer.Create(JsonSettings.Client))
        {
        }

        public T Data => _data;

        public override void ExecuteResult(ControllerContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            HttpResponseBase httpResponseBase = context.HttpContext.Response;
            httpResponseBase.ContentType = "application/json";
            // A null value leaves the body empty with only the content type set, rather than
            // writing the JSON literal null.
            if (_data == null)
                return;
            using (JsonTextWriter jsonTextWriter = CreateTextWriter(httpResponseBase))
            {
                _serializer.Serialize(jsonTextWriter, _data);
                // Flush pushes any JSON still held by the writer out to the response before it is
                // disposed.
                jsonTextWriter.Flush();
            }
        }

        private static JsonTextWriter CreateTextWriter(HttpResponseBase response)
        {
            // Writes to response.Output, the response's text writer, so text encoding follows the
            // response's own settings.
            JsonTextWriter jsonTextWriter = new JsonTextWriter(response.Output);
            jsonTextWriter.Formatting = Newtonsoft.Json.Formatting.Indented;
            return jsonTextWriter;
        }

    }
}
