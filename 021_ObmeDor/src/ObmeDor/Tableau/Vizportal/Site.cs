/*
 * Posts a JSON "switchSite" request to the connection's server under /vizportal/api/web/v1,
 * passing the caller's cookie container so that the session cookies go out with the request and
 * any cookies set by the response are stored back in it. The headers come from a lazily built
 * sequence: the two fixed JSON headers, then whatever the XSRF token lookup yields. The body wraps
 * a SwitchSiteRequestModel, which holds the site's URL name and compares and equates by ordinal
 * string value. switchSite returns an async that has not started and that discards the response,
 * so the caller must run it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using FSharp.Data;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;

namespace ObmeDor.Tableau.Vizportal
{
    public static class Site
    {
        /// <summary>
        /// Nothing here runs until the sequence is enumerated; switchSite forces that with
        /// SeqModule.ToList before it builds the request.
        /// </summary>
        private static IEnumerable<Tuple<string, string>> RequestHeaderSequence(CookieContainer cookieContainer, IConnectionInfo connectionInfo)
        {
            yield return Tuple.Create("Accept", "application/json");
            yield return Tuple.Create("Content-Type", "application/json");

            // Any pairs the token lookup yields are appended after the Accept and Content-Type
            // headers.
            IEnumerable<Tuple<string, string>> x = Common.tryGetXsrfToken(cookieContainer, connectionInfo);
            foreach (Tuple<string, string> header in x)
            {
                yield return header;
            }
        }

        public static FSharpAsync<Unit> switchSite(CookieContainer cookieContainer, IConnectionInfo connectionInfo)
        {
            // SiteName must hold a value; reading Value on an empty option throws before any
            // request is sent.
            RequestModel<SwitchSiteRequestModel> content = new RequestModel<SwitchSiteRequestModel>(
                "switchSite",
                new SwitchSiteRequestModel(connectionInfo.SiteName.Value));

            // The null arguments leave those optional request settings at their defaults.
            FSharpAsync<HttpResponse> response = Http.AsyncRequest(
                $"{connectionInfo.Server}/vizportal/api/web/v1/switchSite",
                null,
                FSharpOption<IEnumerable<Tuple<string, string>>>.Some(SeqModule.ToList(RequestHeaderSequence(cookieContainer, connectionInfo))),
                FSharpOption<string>.Some("POST"),
                FSharpOption<HttpRequestBody>.Some(HttpRequestBody.NewTextRequest(JsonConvert.SerializeObject(content))),
                null,
                FSharpOption<CookieContainer>.Some(cookieContainer),
                null,
                null,
                null,
                null,
                null);

            return FSharpAsync.Ignore(response);
        }

        [Serializable]
        public sealed class SwitchSiteRequestModel :
            IEquatable<SwitchSiteRequestModel>,
            IStructuralEquatable,
            IComparable<SwitchSiteRequestModel>,
            IComparable,
            IStructuralComparable
        {
            internal string siteUrlName;

            /// <summary>
            /// Json.NET serializes this public property and skips the internal field, so the body
            /// carries the name under "urlName".
            /// </summary>
            public string urlName
            {
                get { return siteUrlName; }
            }

            public SwitchSiteRequestModel(string urlName)
            {
                siteUrlName = urlName;
            }

            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString(
                    new PrintfFormat<FSharpFunc<SwitchSiteRequestModel, string>, Unit, string, string, SwitchSiteRequestModel>("%+A"))
                    .Invoke(this);
            }

            public int CompareTo(SwitchSiteRequestModel obj)
            {
                // A null argument sorts before any instance.
                if (obj == null)
                {
                    return 1;
                }

                // The comparison is ordinal and case-sensitive, so "B" sorts before "a".
                return string.CompareOrdinal(siteUrlName, obj.siteUrlName);
            }

            public int CompareTo(object obj)
            {
                // Any object that is not a SwitchSiteRequestModel throws InvalidCastException,
                // while null casts cleanly and yields 1.
                return CompareTo((SwitchSiteRequestModel)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                // The comparer argument is ignored, so the ordering matches the typed CompareTo.
                SwitchSiteRequestModel r = (SwitchSiteRequestModel)obj;

                if (r == null)
                {
                    return 1;
                }

                return string.CompareOrdinal(siteUrlName, r.siteUrlName);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                int hash = 0;
                int valueHash = siteUrlName == null ? 0 : siteUrlName.GetHashCode();
                // Since hash starts at 0, this reduces to -1640531527 plus the string's hash,
                // wrapping on overflow; a null name gives -1640531527.
                hash = -1640531527 + (valueHash + ((hash << 6) + (hash >> 2)));
                return hash;
            }

            public override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(SwitchSiteRequestModel obj, IEqualityComparer comp)
            {
                if (obj == null)
                {
                    return false;
                }

                // Two models whose names are both null count as equal.
                return string.Equals(siteUrlName, obj.siteUrlName);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                // Null or any other type is unequal rather than throwing.
                SwitchSiteRequestModel r = obj as SwitchSiteRequestModel;

                if (r != null)
                {
                    return Equals(r, comp);
                }

                return false;
            }

            public bool Equals(SwitchSiteRequestModel obj)
            {
                if (obj == null)
                {
                    return false;
                }

                return string.Equals(siteUrlName, obj.siteUrlName);
            }

            public override bool Equals(object obj)
            {
                SwitchSiteRequestModel r = obj as SwitchSiteRequestModel;

                if (r != null)
                {
                    return Equals(r);
                }

                return false;
            }
        }
    }
}
