/*
 * Signs in to a Tableau Server REST endpoint and formats dates for it. signIn returns a delayed
 * async that, when run, posts the credentials document built by signInRequestXml with automatic
 * redirects turned off. The response binder then takes one of two paths. On a 301 with a usable
 * Location header it repeats the sign-in against that header's root. Otherwise it passes the text
 * body to authErrorHandling, which throws on an error element, and then reads the token and site
 * id into an AuthSignInResponse. toISO8601 renders a timestamp as UTC text, and CreatedAtOpHashing
 * hashes the CreatedAtOp cases from their tag and payload.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using FSharp.Data;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using ObmeDor.Tableau.Server;

namespace ObmeDor.Tableau.Server
{
	[CompilationMapping(SourceConstructFlags.Module)]
	internal static class DateTimeOffset
	{
		internal static string toISO8601(System.DateTimeOffset dt)
		{
			// This converts to UTC before appending a literal Z, so an offset other than zero is
			// applied first. For example, 10:00 at +02:00
			// becomes "…T08:00:00Z".
			return dt.ToUniversalTime().ToString("yyyy-MM-dd\\THH:mm:ss\\Z", CultureInfo.InvariantCulture);
		}
	}
}
namespace Combinators
{
	internal static class CreatedAtOpHashing
	{
		/// <summary>
		/// Hashes by case: the case tag seeds hash, and that seed is mixed with the payload's hash
		/// through a shift term and a fixed offset, so equal payloads in different cases hash
		/// apart.
		/// </summary>
		internal static int ComputeHash(IEqualityComparer comp, CreatedAtOp _, Unit unitVar)
		{
			int hash = 0;
			switch (_.Tag)
			{
			// Tag 0 lands in the default branch, which treats the value as Eq; its shift term is
			// (0 << 6) + (0 >> 2) = 0, leaving just the offset plus the payload hash.
			default:
			{
				CreatedAtOp.Eq eq = (CreatedAtOp.Eq)_;
				hash = 0;
				hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, eq.item) + ((hash << 6) + (hash >> 2)));
				return hash;
			}
			case 1:
			{
				CreatedAtOp.Gt gt = (CreatedAtOp.Gt)_;
				hash = 1;
				// With seed 1 the shift term is (1 << 6) + (1 >> 2) = 64; by the same rule Gte
				// adds 128, Lt adds 192 and Lte adds 256 + 1 = 257.
				hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, gt.item) + ((hash << 6) + (hash >> 2)));
				return hash;
			}
			case 2:
			{
				CreatedAtOp.Gte gte = (CreatedAtOp.Gte)_;
				hash = 2;
				hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, gte.item) + ((hash << 6) + (hash >> 2)));
				return hash;
			}
			case 3:
			{
				CreatedAtOp.Lt lt = (CreatedAtOp.Lt)_;
				hash = 3;
				hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, lt.item) + ((hash << 6) + (hash >> 2)));
				return hash;
			}
			case 4:
			{
				CreatedAtOp.Lte lte = (CreatedAtOp.Lte)_;
				hash = 4;
				hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, lte.item) + ((hash << 6) + (hash >> 2)));
				return hash;
			}
			}
		}
	}
}
namespace ObmeDor.Tableau.Server
{
	[CompilationMapping(SourceConstructFlags.Module)]
	public static partial class Auth
	{
		[Serializable]
		internal sealed class NoRedirectRequestFilter : FSharpFunc<HttpWebRequest, HttpWebRequest>
		{
			[DebuggerNonUserCode]
			internal NoRedirectRequestFilter()
			{
			}

			public override HttpWebRequest Invoke(HttpWebRequest r)
			{
				// With automatic redirects off, a 301 and its Location header reach
				// SignInResponseBinder instead of being followed by the HTTP stack.
				r.AllowAutoRedirect = false;
				return r;
			}

			internal static readonly NoRedirectRequestFilter Instance = new NoRedirectRequestFilter();
		}
		[Serializable]
		internal sealed class UriRootSelector : FSharpFunc<Uri, string>
		{
			[DebuggerNonUserCode]
			internal UriRootSelector()
			{
			}

			public override string Invoke(Uri uri)
			{
				return uri.GetLeftPart(UriPartial.Authority);
			}

			internal static readonly UriRootSelector Instance = new UriRootSelector();
		}
		[Serializable]
		internal sealed class TryParseUriFunc : FSharpFunc<string, FSharpOption<Uri>>
		{
			[DebuggerNonUserCode]
			internal TryParseUriFunc()
			{
			}

			public override FSharpOption<Uri> Invoke(string potentialUri)
			{
				// Only absolute URIs pass, so a relative Location header yields None and no
				// redirect is attempted.
				return Extensions.Uri.tryCreate(UriKind.Absolute, potentialUri);
			}

			internal static readonly TryParseUriFunc Instance = new TryParseUriFunc();
		}
		[Serializable]
		internal sealed class SuccessContinuation : FSharpFunc<AsyncActivation<AuthSignInResponse>, AsyncReturn>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public AuthSignInResponse value;

			[DebuggerNonUserCode]
			internal SuccessContinuation(AuthSignInResponse value)
			{
				this.value = value;
			}

			public override AsyncReturn Invoke(AsyncActivation<AuthSignInResponse> ctxt)
			{
				// Completes the async at once with the already parsed result.
				return ctxt.OnSuccess(value);
			}
		}
		[Serializable]
		internal sealed class SignInResponseBinder : FSharpFunc<HttpResponse, FSharpAsync<AuthSignInResponse>>
		{
			/// <summary>
			/// The credentials are kept so that a 301 can replay the sign-in; url is also the
			/// server URL reported on success.
			/// </summary>
			public string url;

			public string username;

			public string password;

			public string siteName;

			[DebuggerNonUserCode]
			internal SignInResponseBinder(string url, string username, string password, string siteName)
			{
				this.url = url;
				this.username = username;
				this.password = password;
				this.siteName = siteName;
			}

			public override FSharpAsync<AuthSignInResponse> Invoke(HttpResponse response)
			{
				// Header lookup, absolute-URI parsing and root selection are chained, so location
				// is None when the header is missing or not absolute.
				FSharpOption<string> location = OptionModule.Map(UriRootSelector.Instance, OptionModule.Bind(TryParseUriFunc.Instance, MapModule.TryFind("Location", response.Headers)));
				int statusCode = response.StatusCode;
				// Only a 301 with a usable location restarts sign-in, with the same credentials,
				// at the new root; any other status goes on to body parsing.
				if (statusCode == 301 && location != null)
				{
					return Auth.signIn(location.Value, username, password, siteName);
				}
				HttpResponseBody body = response.Body;
				// A binary body cannot be read as XML text, so it is rejected before any parsing.
				if (body is HttpResponseBody.Binary)
				{
					throw new Exception("Unexpected response from Tableau server");
				}
				string responseString = ((HttpResponseBody.Text)body).Item;
				// Throws before the credentials are read if the body carries an error element; a
				// body without one passes through.
				Auth.authErrorHandling(responseString);
				XmlElement tsResponse = XmlElement.Create(new StringReader(responseString));
				// This is the URL this attempt was sent to, which after a redirect is the Location
				// root rather than the caller's URL.
				string serverUrl = url;
				FSharpOption<string> attribute = XmlRuntime.TryGetAttribute(XmlRuntime.GetChild(tsResponse, "{http://tableau.com/api}credentials"), "token");
				// The token and the site id, converted to a Guid, are both required; a missing
				// attribute makes GetNonOptionalValue fail instead of returning a partial
				// response.
				string token = TextRuntime.GetNonOptionalValue("Attribute token", TextRuntime.ConvertString(attribute), attribute);
				attribute = XmlRuntime.TryGetAttribute(XmlRuntime.GetChild(XmlRuntime.GetChild(tsResponse, "{http://tableau.com/api}credentials"), "{http://tableau.com/api}site"), "id");
				AuthSignInResponse signInResponse = new AuthSignInResponse(serverUrl, token, TextRuntime.GetNonOptionalValue("Attribute id", TextRuntime.ConvertGuid(attribute), attribute));
				return AsyncPrimitives.MakeAsync(new SuccessContinuation(signInResponse));
			}
		}
		[Serializable]
		internal sealed class BindSignInAsync : FSharpFunc<AsyncActivation<AuthSignInResponse>, AsyncReturn>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public FSharpAsync<HttpResponse> computation;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public FSharpFunc<HttpResponse, FSharpAsync<AuthSignInResponse>> binder;

			[DebuggerNonUserCode]
			internal BindSignInAsync(FSharpAsync<HttpResponse> computation, FSharpFunc<HttpResponse, FSharpAsync<AuthSignInResponse>> binder)
			{
				this.computation = computation;
				this.binder = binder;
			}

			public override AsyncReturn Invoke(AsyncActivation<AuthSignInResponse> ctxt)
			{
				// Runs the HTTP request and hands its response to the binder within the same async
				// context.
				return AsyncPrimitives.Bind(ctxt, computation, binder);
			}
		}
		[Serializable]
		internal sealed class SignInAsyncFactory : FSharpFunc<Unit, FSharpAsync<AuthSignInResponse>>
		{
			public string url;

			public string username;

			public string password;

			public string siteName;

			[DebuggerNonUserCode]
			internal SignInAsyncFactory(string url, string username, string password, string siteName)
			{
				this.url = url;
				this.username = username;
				this.password = password;
				this.siteName = siteName;
			}

			public override FSharpAsync<AuthSignInResponse> Invoke(Unit unitVar)
			{
				string signInXml = Auth.signInRequestXml(username, password, siteName);
				// The true flag makes error statuses come back as responses rather than
				// exceptions, so their bodies reach authErrorHandling; the request filter stops
				// redirects from being followed.
				FSharpAsync<HttpResponse> computation = Http.AsyncRequest(Auth.signInUrl(url), null, null, FSharpOption<string>.Some("POST"), FSharpOption<HttpRequestBody>.Some(HttpRequestBody.NewTextRequest(signInXml)), null, null, FSharpOption<bool>.Some(true), null, null, FSharpOption<FSharpFunc<HttpWebRequest, HttpWebRequest>>.Some(NoRedirectRequestFilter.Instance), null);
				FSharpFunc<HttpResponse, FSharpAsync<AuthSignInResponse>> binder = new SignInResponseBinder(url, username, password, siteName);
				return AsyncPrimitives.MakeAsync(new BindSignInAsync(computation, binder));
			}
		}

		[CompilationArgumentCounts(new int[] { 1, 1, 1, 1 })]
		public static FSharpAsync<AuthSignInResponse> signIn(string url, string username, string password, string siteName)
		{
			// Delay means nothing is sent until the async is started, and each start builds a
			// fresh XML body and request.
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SignInAsyncFactory(url, username, password, siteName));
		}

		/// <summary>
		/// Returns quietly when the body has no readable error element, because any parse failure
		/// inside the try is caught and treated as no error.
		/// </summary>
		public static void authErrorHandling(string responseString)
		{
			FSharpOption<Tuple<int, string>> error;
			try
			{
				XmlElement child = XmlRuntime.GetChild(XmlElement.Create(new StringReader(responseString)), "{http://tableau.com/api}error");
				FSharpOption<string> value = XmlRuntime.TryGetAttribute(child, "code");
				int code = TextRuntime.GetNonOptionalValue("Attribute code", TextRuntime.ConvertInteger("", value), value);
				value = XmlRuntime.TryGetValue(XmlRuntime.GetChild(child, "{http://tableau.com/api}detail"));
				string detail = TextRuntime.GetNonOptionalValue("Value", TextRuntime.ConvertString(value), value);
				error = new FSharpOption<Tuple<int, string>>(new Tuple<int, string>(code, detail));
			}
			catch (Exception)
			{
				error = null;
			}
			if (error == null)
			{
				return;
			}
			// Code 401001 becomes UsernamePasswordSiteInvalid; code 0 returns without throwing;
			// any other code throws a plain Exception carrying the detail text.
			switch (error.Value.Item1 - 401001)
			{
			case 0:
				throw new UsernamePasswordSiteInvalid();
			default:
			{
				if (error.Value.Item1 == 0)
				{
					break;
				}
				string item = error.Value.Item2;
				throw new Exception(item);
			}
			}
		}

		[CompilationArgumentCounts(new int[] { 1, 1, 1 })]
		public static string signInRequestXml(string username, string password, string siteName)
		{
			// Builds tsRequest containing credentials with name and password attributes, which in
			// turn contains site with a contentUrl attribute, all with no namespace.
			XmlElement site = XmlRuntime.CreateRecord<object>("site", new Tuple<string, object>[] { new Tuple<string, object>("contentUrl", siteName) }, Array.Empty<Tuple<string, object>>(), "");
			XmlElement credentials = XmlRuntime.CreateRecord<object>("credentials", new Tuple<string, object>[] { new Tuple<string, object>("name", username), new Tuple<string, object>("password", password) }, new Tuple<string, object>[] { new Tuple<string, object>("site", site) }, "");
			XmlElement request = XmlRuntime.CreateRecord<object>("tsRequest", Array.Empty<Tuple<string, object>>(), new Tuple<string, object>[] { new Tuple<string, object>("credentials", credentials) }, "");
			// The declaration text is prepended to the serialized element, so the request body is
			// one XML document string.
			return Extensions.XmlType.xDeclaration + request.XElement.ToString();
		}
	}
}
