/*
 * Turns AMO objects into XMLA text: an alter script or a process command for one major object, or
 * a Parallel element that wraps ready-made XMLA command strings, with or without a MaxParallel
 * limit. Each method writes through an indented XmlTextWriter over a StringWriter and reads the
 * buffer only after both writers are disposed.
 */
using Microsoft.AnalysisServices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions
{
    public static class ServerExtensions
    {
        public static string GetXmla(this IMajorObject cubeObject)
        {
            var sb = new StringBuilder();
            using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
            using (var xw = CreateXmlTextWriter(sw))
            {
                Scripter.WriteAlter(xw, cubeObject, true, true);
            }
            // The writers are disposed by this point, so any output they buffered has been flushed
            // into sb before it is read.
            return sb.ToString();
        }

        public static string GetProcessXmla(this IMajorObject cubeObject, ProcessType processType)
        {
            var sb = new StringBuilder();
            using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
            using (var xw = CreateXmlTextWriter(sw))
            {
                Scripter.WriteProcess(xw, cubeObject, processType);
            }
            return sb.ToString();
        }

        private static XmlTextWriter CreateXmlTextWriter(StringWriter stringWriter)
        {
            return new XmlTextWriter(stringWriter) { Formatting = Formatting.Indented };
        }

        public static string GetParallelXmla(this IReadOnlyList<string> parallelItems)
        {
            var sb = new StringBuilder();
            using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
            using (var xw = CreateXmlTextWriter(sw))
            {
                Scripter.WriteStartParallel(xw);
                // The items are not written here because WriteString would escape their markup.
                // Instead a {0} placeholder is written into the element and filled after
                // serialization. For the items "<A/>" and "<B/>", the result is the Parallel
                // element with each command on its own line inside it.
                xw.WriteString(Environment.NewLine + "{0}" + Environment.NewLine);
                Scripter.WriteEndParallel(xw);
            }
            return sb.ToString().FormatWith(parallelItems.Join(Environment.NewLine));
        }

        public static string GetParallelWithMaxXmla(this IReadOnlyList<string> parallelItems, int maxParallel)
        {
            var sb = new StringBuilder();
            using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
            using (var xw = CreateXmlTextWriter(sw))
            {
                Scripter.WriteStartParallel(xw);
                // This call must come directly after WriteStartParallel, because an attribute can
                // only be added while the start tag is still open, before the text below is
                // written.
                xw.WriteAttributeString("MaxParallel", maxParallel.ToString());
                xw.WriteString(Environment.NewLine + "{0}" + Environment.NewLine);
                Scripter.WriteEndParallel(xw);
            }
            return sb.ToString().FormatWith(parallelItems.Join(Environment.NewLine));
        }
    }
}
