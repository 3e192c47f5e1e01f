/*
 * Turns a rich-text evaluator's output into print-ready HTML. EvaluateForPrint evaluates the
 * tokens, then ReplaceImageUrls swaps each blob image URL for a copy stored in the application
 * image pool, and finally the result is wrapped in a max-width div. EvaluateTitleForPrint adds an
 * outer div with the resource-title class. Images whose id does not load as an ImageBlob get a
 * not-found message instead.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using GarmeFen.Portal.Controllers;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Pages;
using GarmeFen.Resources.Blobs;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
    public static class RichTextPrintHelper
    {
        /// <summary>
        /// Passed to the image pool with every image it stores.
        /// </summary>
        private const int PoolTimeout = 60;
        /// <summary>
        /// The blob content URL pattern is shared with BlobContentHandler; the text it matches is
        /// parsed as the image's Guid below.
        /// </summary>
        private static readonly Regex PelvazoImageContentUrl = BlobContentHandler.ContentUrlRegex;

        public static string EvaluateTitleForPrint(Pixels maxWidth, IRichTextEvaluator evaluator)
        {
            return WrapInResourceTitleDiv(EvaluateForPrint(maxWidth, evaluator));
        }

        public static string EvaluateForPrint(Pixels maxWidth, IRichTextEvaluator evaluator)
        {
            // Evaluate tokens first, then replace image URLs, then wrap, so images produced by
            // token evaluation are also replaced.
            return WrapHtmlInMaxWidthDiv(ReplaceImageUrls(evaluator.Evaluate()), maxWidth);
        }

        private static string WrapHtmlInMaxWidthDiv(string html, Pixels maxWidth)
        {
            // Empty or whitespace-only HTML is returned unwrapped, so empty content adds no div.
            return html.IsNotEmptyOrWhiteSpace()
                ? $"<div style=\"max-width: {maxWidth}px;\">{html}</div>"
                : html;
        }

        private static string ReplaceImageUrls(string html, bool addHeightAttribute = false)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);

            // On parse errors no URL is replaced, but the document is still re-serialised and
            // returned.
            if (doc.ParseErrors.None())
            {
                var nodes = doc.DocumentNode.SelectNodes("//img");
                if (nodes != null)
                {
                    foreach (var node in nodes)
                    {
                        var source = node.Attributes["src"];
                        if (source != null && source.Value.IsNotEmpty())
                        {
                            Match match = PelvazoImageContentUrl.Match(source.Value);
                            if (match.Success)
                            {
                                // The whole match is parsed as the Guid, and new Guid throws
                                // FormatException when that text is not a valid Guid.
                                var resourceId = new Guid(match.Value);
                                ImageBlob imageBlob = InsecureResourceService.Static.GetResourceForRead(resourceId) as ImageBlob;
                                if (imageBlob != null)
                                {
                                    var imageStream = new MemoryStream();
                                    byte[] data = imageBlob.GetImageData();
                                    imageStream.Write(data, 0, data.Length);
                                    node.Attributes.Remove("src");
                                    // The new src is whatever the pool returns for the stored
                                    // copy, built from the image bytes, MIME type, timeout and
                                    // name.
                                    node.Attributes.Append("src", ApplicationImagePool.Instance.Add(imageStream, imageBlob.MimeType, PoolTimeout, imageBlob.Name.Value));

                                    if (addHeightAttribute)
                                    {
                                        var bmp = System.Drawing.Image.FromStream(imageStream);
                                        node.Attributes.Remove("height");
                                        node.Attributes.Append("height", bmp.Height.ToString(CultureInfo.InvariantCulture));
                                    }
                                }
                                else
                                {
                                    // When the id does not load as an ImageBlob, this message is
                                    // written and the src is left unchanged.
                                    node.InnerHtml = "<i> " + PageText.Message_ImageNotFound + "</i>";
                                }
                            }
                        }
                    }
                }
            }
            return doc.DocumentNode.InnerHtml;
        }

        private static string WrapInResourceTitleDiv(string titleHtml)
        {
            return $"<div class=\"resource-title\">{titleHtml}</div>";
        }
    }
}
