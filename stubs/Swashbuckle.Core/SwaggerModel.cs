// Stand-in for Swashbuckle.Core's Swagger 2.0 document model (Swashbuckle.Swagger; not served): the objects and
// members the portal's Swagger filters read and write, named as Swashbuckle names them (lower case, as serialized).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Swashbuckle.Swagger
{
    public class SwaggerDocument
    {
        public IDictionary<string, PathItem> paths = new Dictionary<string, PathItem>();

        public IDictionary<string, Schema> definitions = new Dictionary<string, Schema>();
    }

    /// <summary>
    /// This stub has only four verbs, whereas Swashbuckle's PathItem also carries options, head and
    /// patch operations and shared parameters.
    /// </summary>
    public class PathItem
    {
        public Operation get;
        public Operation put;
        public Operation post;
        public Operation delete;
    }

    public class Operation
    {
        public string summary;
        public string description;
        public IList<string> consumes = new List<string>();
        public IList<string> produces = new List<string>();
        public IList<Parameter> parameters = new List<Parameter>();
        public IDictionary<string, Response> responses = new Dictionary<string, Response>();
    }

    public class Parameter
    {
        public string name;

        [JsonProperty("in")]
        public string @in;

        public string description;
        public bool? required;
        public Schema schema;
        public string type;
    }

    public class Response
    {
        public string description;
        public Schema schema;
    }

    public class Schema
    {
        [JsonProperty("$ref")]
        public string @ref;

        public string type;
        public string format;
        public string description;
        public Schema items;
        public IList<string> @enum;
        public IDictionary<string, Schema> properties;
    }
}
