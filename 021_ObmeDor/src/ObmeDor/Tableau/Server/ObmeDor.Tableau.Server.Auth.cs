/*
 * Builds the REST sign-in and sign-out URLs and sends the sign-out call that ends a session token.
 */
using System;
using System.Collections.Generic;
using FSharp.Data;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Server
{
    public static partial class Auth
    {
        /// <summary>
        /// The version 2.3 path is appended with no separator, so url should have no trailing
        /// slash.
        /// </summary>
        public static string signInUrl(string url) => url + "/api/2.3/auth/signin";

        public static string signOutUrl(string url) => url + "/api/2.3/auth/signout";

        /// <summary>
        /// Ends the session of the token; sent when a session is disposed.
        /// </summary>
        public static FSharpAsync<Unit> signOut(string url, string token)
        {
            // Delay defers the POST until the async runs. The empty text body is sent with the
            // token header, and Ignore drops the reply text.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FuncConvert.FromFunc<Unit, FSharpAsync<Unit>>(_ =>
                FSharpAsync.Ignore(Http.AsyncRequestString(
                    signOutUrl(url),
                    null,
                    FSharpOption<IEnumerable<Tuple<string, string>>>.Some(new[] { Tuple.Create("x-tableau-auth", token) }),
                    FSharpOption<string>.Some("POST"),
                    FSharpOption<HttpRequestBody>.Some(HttpRequestBody.NewTextRequest("")),
                    null, null, null, null, null, null, null))));
        }
    }
}
