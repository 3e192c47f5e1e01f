/*
 * Checks the results of executed XMLA for errors. It either collects every error description and
 * joins them with newlines, or only reports whether any error exists.
 */
using Microsoft.AnalysisServices;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions
{
    public static class XmlaResultCollectionExtensions
    {
        public static string GetJoinedErrorMessage(this XmlaResultCollection results)
        {
            var errors = new List<string>();
            foreach (XmlaResult result in results)
                foreach (XmlaMessage message in result.Messages)
                    message.IfIs<XmlaError>(error => errors.Add(error.Description));
            return errors.Join("\n");
        }

        public static bool HasErrors(this XmlaResultCollection results)
        {
            // The AMO collections are non-generic, which is why the casts are needed; warnings and
            // other messages that are not errors are ignored.
            return results
                .Cast<XmlaResult>()
                .SelectMany(r => r.Messages.Cast<XmlaMessage>())
                .Any(r => r is XmlaError);
        }
    }
}
