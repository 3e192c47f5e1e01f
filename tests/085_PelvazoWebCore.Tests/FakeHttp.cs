using System.Collections;
using System.IO;
using System.Web;

namespace Pelvazo.Web.Core.Tests
{
    // A request for one path and the response it writes, as MVC and routing read them.
    internal class FakeHttpContext(string path) : HttpContextBase
    {
        private readonly FakeRequest _request = new(path);
        private readonly FakeResponse _response = new();
        public override HttpRequestBase Request => _request;
        public override HttpResponseBase Response => _response;
        public override IDictionary Items { get; } = new Hashtable();
        public string Body => _response.Output.ToString();
        public string ContentType => _response.ContentType;

        private class FakeRequest(string path) : HttpRequestBase
        {
            public override string AppRelativeCurrentExecutionFilePath => "~/" + path;
            public override string PathInfo => "";
            public override string HttpMethod => "GET";
        }

        private class FakeResponse : HttpResponseBase
        {
            public override TextWriter Output { get; set; } = new StringWriter();
            public override string ContentType { get; set; }
        }
    }
}
