/*
 * Text helpers for putting values into JavaScript and HTML: escaping for quoted literals, JSON
 * conversion through DataContractJsonSerializer, and thin wrappers over the HttpUtility encoders.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Pelvazo.Collections;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace Pelvazo.Helpers {
	public static class JavaScriptHelper {
		public static string GetJavaScriptStringParameter (string value) {
			// UrlEncode writes spaces as +, which decodeURIComponent leaves unchanged, so they
			// become %20, and quotes are backslash-escaped so they cannot close the literal: "a b"
			// gives decodeURIComponent('a%20b').
			value = HttpUtility.UrlEncode (value ?? string.Empty);
			value = value.Replace ("+", "%20").Replace ("'", @"\'");
			return "decodeURIComponent('" + value + "')";
		}

		public static string MakeVariableNameSafe (string inString) {
			// Every character other than a letter, a digit or a parenthesis becomes an underscore:
			// my-var.1 gives my_var_1.
			return Regex.Replace (inString, "[^(a-zA-Z0-9)]", "_");
		}

		public static string GetJsonString<T> (T data) {
			var json = new DataContractJsonSerializer (typeof (T));
			string output;
			using (var stream = new MemoryStream ()) {
				json.WriteObject (stream, data);
				// Decoded as UTF-8, the encoding the serializer writes to a plain stream.
				output = Encoding.UTF8.GetString (stream.ToArray ());
			}
			return output;
		}

		public static T GetJsonObject<T> (string data) {
			var json = new DataContractJsonSerializer (typeof (T));
			using (var stream = new MemoryStream (Encoding.Unicode.GetBytes (data))) {
				return (T) json.ReadObject (stream);
			}
		}

		public static string GetJavaScriptJsonParameter<T> (T data) {
			var jsonString = GetJsonString (data);
			// The JSON becomes the body of a single-quoted function that is called immediately, so
			// only backslashes and single quotes need escaping.
			return "new Function('return " + jsonString.EscapeForJavaScriptString ('\'') + ";')()";
		}

		public static string EscapeForJavaScriptString (this string value, params char[] specificQuotesToReplace) {
			// With no quote characters given, both kinds of quote are escaped.
			if (specificQuotesToReplace.None ())
				specificQuotesToReplace = new[]{'\'', '"'};
			// Backslashes are doubled before the quotes are escaped; in the other order the added
			// backslashes would be doubled too, so a'b would give a\\'b instead of a\'b.
			value = value.Replace (@"\", @"\\");
			foreach (var quo in specificQuotesToReplace)
				value = value.Replace (quo.ToString (CultureInfo.InvariantCulture), @"\" + quo);
			return value;
		}

		public static string EncodeForJQuery (this string value) {
			return HttpUtility.UrlEncode (value).Replace ("'", "%27");
		}

		public static string DecodeFromJQuery (this string value) {
			return HttpUtility.UrlDecode (value.Replace ("'", "%27"));
		}

		public static string EscapeForHtml (this string value) {
			return HttpUtility.HtmlAttributeEncode (value);
		}

		public static string EscapeForHtmlInnerText(this string value) {
			return HttpUtility.HtmlEncode(value);
		}

		public static string UnescapeHtml (this string value) {
			return HttpUtility.HtmlDecode (value);
		}

		public static string ToHtml (this string plaintext) {
			// Newlines become <br /> after encoding, so the tags themselves are not escaped.
			return HttpUtility.HtmlEncode (plaintext).Replace ("\n", "<br />").ReplaceLeadingSpaces ("&nbsp;");
		}
	}
}
