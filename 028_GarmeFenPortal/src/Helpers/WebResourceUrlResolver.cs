/*
 * Turns a URL into a content type and byte array. FromUrl tries each source in a fixed order:
 * three handler helpers, then files under /Content/, then inline base64 data URLs, then an HTTP
 * request. It takes the first non-null result and falls back to an empty image/png resource when
 * none match.
 */
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Content;
using Pelvazo.Text;
using Pelvazo.Web.Core.Content;

namespace GarmeFen.Portal.Helpers
{
	[SingleInstance(As = new[] { typeof(IWebResourceUrlResolver) })]
	public class WebResourceUrlResolver : IWebResourceUrlResolver
	{
		readonly ICombinedContentProvider _contentProvider;
		// The lookbehind requires data:<type>;base64, and captures the type, while Data captures
		// everything after the comma. For example, data:image/png;base64,AAAA gives image/png and
		// AAAA.
		static readonly Regex EncodedDataRegex = new Regex("(?<=data:(?<Type>.+);base64,)(?<Data>.*)", RegexOptions.Compiled);

		public WebResourceUrlResolver(ICombinedContentProvider contentProvider)
		{
			_contentProvider = contentProvider;
		}

		public PelvazoWebResource FromUrl(string url)
		{
			return (ImageHandler.ResourceFromUrl(url) ??
				BlobContentHandler.ResourceFromUrl(url) ??
				PooledImageUrlHelper.ResourceFromUrl(url) ??
				GetInternalContentFromUrl(url) ??
				GetEncodedDataFromUrl(url) ??
				GetDataFromRequest(url)) ??
				new PelvazoWebResource("image/png", new byte[0]);
		}

		PelvazoWebResource GetInternalContentFromUrl(string url)
		{
			if (url.Contains("/Content/", System.StringComparison.Ordinal))
			{
				// Takes the text after the first /Content/, so /app/Content/img/a.png asks the
				// provider for img/a.png.
				var internalUrl = url.Substring(url.IndexOf("/Content/", System.StringComparison.Ordinal) + "/Content/".Length);
				var file = _contentProvider.Content(internalUrl);
				if (file != null)
				{
					using (var stream = file.CreateStream())
					{
						return new PelvazoWebResource(file.ContentType, ReadBytes(stream));
					}
				}
			}
			return null;
		}

		static byte[] ReadBytes(Stream result)
		{
			using (var stream = new MemoryStream())
			{
				// Rewinds before copying so the whole file is read, which needs a seekable stream.
				result.Seek(0, SeekOrigin.Begin);
				result.CopyTo(stream);
				return stream.ToArray();
			}
		}

		static PelvazoWebResource GetEncodedDataFromUrl(string url)
		{
			var match = EncodedDataRegex.Match(url);
			if (match.Success)
			{
				var contentType = match.Groups["Type"].Value;
				// Invalid base64 throws FormatException, which is caught neither here nor in
				// FromUrl.
				var arrayFromBase64String = System.Convert.FromBase64String(match.Groups["Data"].Value);
				return new PelvazoWebResource(contentType, arrayFromBase64String);
			}
			return null;
		}

        static PelvazoWebResource GetDataFromRequest(string url)
        {
            try
            {
                var absoluteUrl = GetAbsoluteUrl(url);
                if (absoluteUrl == null)
                {
                    return null;
                }

                var request = WebRequest.Create(absoluteUrl);
                // Sends the process's default network credentials with the request.
                request.Credentials = CredentialCache.DefaultNetworkCredentials;
                using (var response = request.GetResponse())
                using (var responseStream = response.GetResponseStream())
                using (var memory = new MemoryStream())
                {
                    responseStream.CopyTo(memory);
                    return new PelvazoWebResource(response.ContentType, memory.ToArray());
                }
            }
            catch (System.Exception ex)
            {
                // Any failure yields null, so FromUrl falls back to the empty resource. The
                // failure is logged at Verbose level unless the URL contains DXR.axd.
                if (!url.Contains("DXR.axd"))
                    Log.Verbose(ex, "Couldn't load DevEx script {Url}", url);
                return null;
            }
        }

		static string GetAbsoluteUrl(string url)
		{
			if (System.Uri.TryCreate(url, System.UriKind.Absolute, out var _))
			{
				return url;
			}
			if (url.IsNotEmpty() && HttpContext.Current != null)
			{
				var currentUrl = HttpContext.Current.Request.Url;
				return $"{currentUrl.Scheme}://{currentUrl.Host}:{currentUrl.Port}{url}";
			}
			return null;
		}
	}
}
