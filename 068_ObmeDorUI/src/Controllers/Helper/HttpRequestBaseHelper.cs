/*
 * Extension on HttpRequestBase that returns the request's upload as an IFile and requires exactly
 * one posted file: zero files or several files throw ArgumentException, each with its own message.
 */
using System;
using System.Web;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers.Helper
{
    public static class HttpRequestBaseHelper
    {
        public static IFile GetSingleFile(this HttpRequestBase request)
        {
            var files = request.Files;
            if (files.Count < 1)
            {
                throw new ArgumentException("No file provided");
            }
            else if (files.Count > 1)
            {
                throw new ArgumentException("More than one file provided");
            }
            return new HttpFile(files[0]);
        }
    }
}
