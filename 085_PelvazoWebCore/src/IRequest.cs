/*
 * A read-only view of one HTTP request: its id, method, paths and URLs, and its query string, form
 * and headers as name-value collections. It also gives client details such as the user agent,
 * languages, host address and principal, the accepted types, and whether the request is local or
 * an Ajax call.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Web;
using System.Web.Routing;

namespace Pelvazo.Web.Core
{
    public interface IRequest
    {
        string                  Id { get; }
        string                  Method { get; }
        string                  Path { get; }
        string                  ApplicationPath { get; }
        string                  UserAgent { get; }
        /// <summary>
        /// Exposes the System.Web routing context itself, for code that needs more than these
        /// properties.
        /// </summary>
        RequestContext          RequestContext { get; }
        string                  RawUrl { get; }
        Uri                     Url { get; }
        System.Collections.Specialized.NameValueCollection QueryString { get; }
        System.Collections.Specialized.NameValueCollection Form { get; }
        System.Collections.Specialized.NameValueCollection Headers { get; }
        IEnumerable<string>     UserLanguages { get; }
        bool                    IsLocal { get; }
        string                  UserHostAddress { get; }
        IPrincipal              User { get; }
        IEnumerable<string>     AcceptTypes { get; }
        bool                    IsAjaxRequest { get; }
    }
}
