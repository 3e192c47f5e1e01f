// Stand-in for the PhantomJS headless browser (host not available here). Protocol, one line each
// way: the portal writes a JSON request, this answers {"result":..., "CoherenceId":..., "errors":[...]}.
// PdfGenerator script: writes the HTML's text as plain lines into a PDF at outputPath and answers
// that path. It does not lay out CSS; it is enough for the portal's print pipeline to run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace PhantomStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var script = args.Length > 0 ? args[0] : "";
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.Out.WriteLine(Answer(script, line));
                Console.Out.Flush();
            }
            return 0;
        }

        public static string Answer(string script, string line)
        {
            JObject request;
            try { request = JObject.Parse(line); }
            catch (JsonException ex) { return Reply(Guid.Empty, null, ex.Message); }
            var coherenceId = (Guid?)request["coherenceId"] ?? Guid.Empty;
            if (script.IndexOf("Pdf", StringComparison.OrdinalIgnoreCase) < 0)
                return Reply(coherenceId, null, "Script not supported by the stand-in: " + Path.GetFileName(script));
            try
            {
                var outputPath = (string)request["outputPath"];
                PdfWriter.Write(outputPath, (string)request["html"] ?? "", (string)request["pageSize"], (string)request["orientation"], request["margins"] as JObject);
                return Reply(coherenceId, outputPath, null);
            }
            catch (Exception ex) { return Reply(coherenceId, null, ex.Message); }
        }

        private static string Reply(Guid coherenceId, string result, string error)
        {
            var errors = error == null ? new object[0] : new object[] { new { message = error, trace = new object[0] } };
            return JsonConvert.SerializeObject(new { result, CoherenceId = coherenceId, messages = new string[0], errors });
        }
    }

    internal static class PdfWriter
    {
        private static readonly Dictionary<string, XSize> Sizes = new Dictionary<string, XSize>(StringComparer.OrdinalIgnoreCase)
        {
            ["A3"] = new XSize(842, 1191), ["A4"] = new XSize(595, 842), ["A5"] = new XSize(420, 595),
            ["Legal"] = new XSize(612, 1008), ["Letter"] = new XSize(612, 792)
        };

        public static void Write(string path, string html, string pageSize, string orientation, JObject margins)
        {
            var size = pageSize != null && Sizes.TryGetValue(pageSize, out var s) ? s : Sizes["A4"];
            if (string.Equals(orientation, "Landscape", StringComparison.OrdinalIgnoreCase)) size = new XSize(size.Height, size.Width);
            double Margin(string name) => (double?)margins?[name] ?? 36;
            var lines = TextLines(html);
            var font = StandInFontResolver.Install() ? new XFont(StandInFontResolver.Family, 10) : null;
            using var document = new PdfDocument();
            const double lineHeight = 13;
            var perPage = Math.Max(1, (int)((size.Height - Margin("top") - Margin("bottom")) / lineHeight));
            var index = 0;
            do
            {
                var page = document.AddPage();
                page.Width = XUnit.FromPoint(size.Width);
                page.Height = XUnit.FromPoint(size.Height);
                // When no font file is found, the PDF still gets a single page but no text is
                // drawn on it, unlike PhantomJS, which renders the page content.
                if (font != null)
                {
                    using var gfx = XGraphics.FromPdfPage(page);
                    for (var i = 0; i < perPage && index < lines.Count; i++, index++)
                        gfx.DrawString(lines[index], font, XBrushes.Black, Margin("left"), Margin("top") + (i + 1) * lineHeight);
                }
                else index = lines.Count;
            } while (index < lines.Count);
            document.Save(path);
        }

        private static List<string> TextLines(string html)
        {
            html = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(br|/p|/div|/tr|/h\d|/li)[^>]*>", "\n", RegexOptions.IgnoreCase);
            var text = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", ""));
            return text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0).ToList();
        }
    }

    /// <summary>
    /// PDFsharp finds no system fonts off Windows: every face maps to the first sans TrueType file found.
    /// </summary>
    internal class StandInFontResolver : IFontResolver
    {
        public const string Family = "StandInSans";
        private static byte[] _font;

        public static bool Install()
        {
            if (_font != null) return true;
            var candidates = new[]
            {
                "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", "/usr/share/fonts/TTF/DejaVuSans.ttf",
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf")
            };
            var file = candidates.FirstOrDefault(File.Exists);
            if (file == null) return false;
            _font = File.ReadAllBytes(file);
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new StandInFontResolver();
            return true;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) => new FontResolverInfo(Family);

        public byte[] GetFont(string faceName) => _font;
    }
}
