/*
 * Reads data from requests: the Filter query parameter, the bytes of the first uploaded file, and
 * a hyphen-joined id built from a URL's word runs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Client.Controller.Helpers
{
    public static class RequestHelper
    {
        /// <summary>
        /// Filter may sit after other parameters and before '&amp;name=...'. Its captured value
        /// stops at the first '='.
        /// </summary>
        private static readonly Regex FilterRegex = new Regex("^\\?(.*&|)Filter=(?<Filter>[^=]*)(&\\w*=.*|)$",
            RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        public static string GetFilterFromQueryString(Uri uri)
        {
            var match = FilterRegex.Match(uri.Query);

            if (match.Success)
            {
                var value = HttpUtility.UrlDecode(match.Groups["Filter"].Value);
                // Decoding happens after matching, so an encoded bracket such as %5B counts as
                // '['. A non-empty value without '[' is wrapped in square braces.
                return value.IsNotEmpty() && !value.Contains("[") ? value.SurroundWith(SurroundType.SquareBrace) : value;
            }

            return string.Empty;
        }

        public static IFile ReadUploadedFile(HttpRequestBase request)
        {
            if(request.Files.Count == 0)
            {
                return null;
            }
            var uploadedFile = request.Files[0];

            using (var reader = new BinaryReader(uploadedFile.InputStream))
            {
                byte[] fileContents = reader.ReadBytes(uploadedFile.ContentLength);
                return new BinaryFile(uploadedFile.FileName, fileContents);
            }
        }

        public static string InstanceIdFromUrl(string externalUrl)
        {
            // Example: 'ab.cd/ef' splits on its non-word runs into ab, cd and ef, and becomes
            // 'ab-cd-ef'.
            return Regex.Split(externalUrl, "[^\\w\\d]+").NotNullOrEmpty().Join("-");
        }
    }
}
