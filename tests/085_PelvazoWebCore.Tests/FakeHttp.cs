/*
 * HTTP context for routing tests that answers a single GET for a given path and has an empty Items
 * table.
 */
using System.Collections;
using System.Web;

namespace Pelvazo.Web.Core.Tests
{
    // A request for one path, as routing reads it.
    internal class FakeHttpContext(string path) : HttpContextBase
    {
        private readonly FakeRequest _request = new(path);
        public override HttpRequestBase Request => _request;
        public override IDictionary Items { get; } = new Hashtable();

        private class FakeRequest(string path) : HttpRequestBase
        {
            /// <summary>
            /// Routing matches on the app-relative path, so the path gets a "~/" prefix; an empty
            /// PathInfo keeps the whole path in that value.
            /// </summary>
            public override string AppRelativeCurrentExecutionFilePath => "~/" + path;
            public override string PathInfo => "";
            public override string HttpMethod => "GET";
        }
    }
}
