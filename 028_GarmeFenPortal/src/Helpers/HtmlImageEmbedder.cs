/*
 * Rewrites HTML so that image references become inline base64 data URIs. Two regular expressions
 * find candidate URLs: CSS url(...) values that start with '/', and quoted src values inside img
 * tags. Each match is resolved through the web resource resolver and replaced with a data URI. A
 * URL that does not resolve, or whose resolution throws, is left as it was.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IHtmlImageEmbedder) })]
    public class HtmlImageEmbedder : IHtmlImageEmbedder
    {
        private IWebResourceUrlResolver _webResourceUrlResolver;

        public HtmlImageEmbedder(IWebResourceUrlResolver webResourceUrlResolver)
        {
            _webResourceUrlResolver = webResourceUrlResolver;
        }
        
        public string EmbedImages(string html)
        {
            return ReplaceImageUrls(html);
        }

        public string CreateBase64DataUri(string mimeType, byte[] data)
        {
            // For example, mimeType 'image/png' with the bytes {1, 2, 3} gives
            // 'data:image/png;base64,AQID'.
            return String.Format("data:{0};base64,{1}", mimeType, Convert.ToBase64String(data));
        }

        private string ReplaceImageUrls(string html)
        {
            var regExs = new List<Regex>(2);
            regExs.Add(ImageUrlRegex);
            regExs.Add(ImgSrcRegex);

            foreach (var regEx in regExs)
            {
                // Only the URL text itself is replaced, because the lookbehind and lookahead keep
                // 'url(', 'src=' and the quotes out of the match.
                html = regEx.Replace(html, match => EncodedImageTagFromUrl(match.Value));
            }

            return html;
        }

        private string EncodedImageTagFromUrl(string url)
        {
            // Any resolver failure is swallowed so that one bad reference does not stop the rest
            // of the HTML from being embedded.
            try
            {
                PelvazoWebResource image = _webResourceUrlResolver.FromUrl(url);
                if (image != null)
                    return CreateBase64DataUri(image.ContentType, image.BinaryData);
            }
            catch
            {
            }

            return url;
        }

        // Matches an absolute path inside url(...) with optional single or double quotes (\x27,
        // \x22); the path may not contain parentheses or quotes.
        private static readonly Regex ImageUrlRegex = new Regex("(?<=url\\([\\x27\\x22]?)(?<Url>/[^\\(\\)\\x27\\x22]+)(?=[\\x27\\x22]?\\))", RegexOptions.Compiled);
        // Matches the quoted src value of an img tag, for example a.png in <img class=x
        // src="a.png">; an empty value also matches.
        private static readonly Regex ImgSrcRegex = new Regex("(?<=img[^\\>]*src\\=[\\x27\\x22])(?<Url>[^\\x27\\x22]*)(?=[\\x27\\x22])", RegexOptions.Compiled);
    }                             
}
