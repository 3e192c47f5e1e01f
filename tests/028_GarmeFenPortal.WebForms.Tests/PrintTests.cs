/*
 * Covers the HTML-to-PDF print path and the helpers around it. The first test assembles the whole
 * pipeline from these parts: settings read from an empty store, a process factory, an output
 * parser, temporary paths and a layout builder. It pools the resulting apps and prints one
 * fragment, then checks the page info and the PDF shape with PdfSharp. The other tests check
 * single pieces: how the parser rejects answers, how the pivot table HTML cache keys its entries,
 * and the culture-independent CSS written for measured cell sizes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Phantom;
using GarmeFen.Portal.Printing.Resources.CellSets;
using GarmeFen.Portal.Printing.Resources.PivotTables;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.Phantom;
using Pelvazo.Reflection;
using PdfSharp.Pdf.IO;
using Xunit;

public class PrintTests
{
    [Fact]
    public void HtmlFragmentIsPrintedAsALandscapePdfPage()
    {
        // Every setting object below reads from this store, so each one falls back to its default
        // value.
        var store = new NullSettingsStore();
        // TestBin points the executable lookup at the test output folder, so the Phantom
        // executable has to sit beside the test assembly.
        var settings = new PhantomProcessSettings(new PhantomProcessPriority(store), new MaxPhantomRuns(store), new PhantomExecutablePath(new TestBin()));
        var apps = new PhantomPdfAppFactory(new PhantomProcessFactory(settings), new PhantomOutputParser(), new TemporaryPathGenerator(), new PhantomPrintLayoutBuilder());
        // The using declaration disposes the pool, together with the apps it holds, when the test
        // ends.
        using var pool = new PhantomPdfGeneratorApplicationResourcePool(apps, new PrintingServicePoolSize(store));
        var page = new PageInfo();

        var pdf = new PhantomHtmlToPdfConverter(pool).Print("<div><h1>Sales</h1><table><tr><td>North</td><td>1,200</td></tr></table></div>", page);

        // The result carries back the same page info objects it was given, one per page printed.
        Assert.Equal(new IPrintPageInfo[] { page }, pdf.Pages);
        using var document = PdfReader.Open(pdf.Document, PdfDocumentOpenMode.Import);
        Assert.Equal(1, document.PageCount);
        // A4 in landscape is wider than it is tall, so comparing width with height confirms the
        // orientation reached the PDF.
        Assert.True(document.Pages[0].Width.Point > document.Pages[0].Height.Point);
    }

    [Fact]
    public void PhantomAnswersForAnotherRequestOrWithScriptErrorsAreRejected()
    {
        var parser = new PhantomOutputParser();
        var id = Guid.NewGuid();

        // The answer's CoherenceId differs from the expected id, so the parser treats it as an
        // answer to some other request and throws.
        var stale = Assert.ThrowsAny<Exception>(() => parser.ParseOutput<string>($"{{\"result\":\"x\",\"CoherenceId\":\"{Guid.NewGuid()}\"}}", id, Serilog.Log.Logger));
        Assert.StartsWith("Wrong coherence id", stale.Message);
        var failed = Assert.Throws<PhantomExecutionFailedException>(() => parser.ParseOutput<string>(
            $"{{\"CoherenceId\":\"{id}\",\"errors\":[{{\"message\":\"boom\",\"trace\":[{{\"line\":3,\"function\":\"render\"}}]}}]}}", id, Serilog.Log.Logger));
        // Each error message is followed, on a new line, by its trace entries written as "line: n
        // (function)".
        Assert.Contains("boom\nline: 3 (render)", failed.Message);
    }

    [Fact]
    public void PivotTablePagesOfDifferentRowRangesAreCachedApart()
    {
        var cache = new PivotTableHtmlCache();
        var columns = new CellRange(0, 5);

        // The range arguments are a start row and a row count: (1, 12) covers rows 1 to 12, and
        // (11, 2) covers rows 11 to 12.
        cache.GetOrAdd(new CellRange(1, 12), columns, 0, 1f, () => new ScriptedHtmlFragment("rows 1 to 12"));
        var second = cache.GetOrAdd(new CellRange(11, 2), columns, 0, 1f, () => new ScriptedHtmlFragment("rows 11 to 12"));

        // The factory ran for the second key, so overlapping ranges do not share an entry; a
        // shared entry would have returned the first fragment.
        Assert.Equal("rows 11 to 12", second.Contents);
    }

    [Fact]
    public void MeasuredPivotTableSizesAreWrittenAsCssNumbersUnderACommaCulture()
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        // German culture writes decimals with a comma, so 80.5 would come out as "80,5" if the
        // builder used the current culture.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var sheet = new PivotTableDimensionsStyleBuilder().Build(new PivotTableDimensions { CellInnerWidths = { 80.5f }, CellOuterHeights = { 20.25f } });

            Assert.Contains("{ width: 80.5px; min-width: 80.5px; max-width: 80.5px;}", sheet.Content.Value);
            Assert.Contains("{ height: 20.25px; min-height: 20.25px; max-height: 20.25px;}", sheet.Content.Value);
        }
        finally
        {
            // Restored in finally so that later tests on this thread keep their original culture.
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    private class TestBin : IBinPathProvider
    {
        /// <summary>
        /// Always ends in exactly one directory separator, whether or not the base directory
        /// already had one.
        /// </summary>
        public string Path => AppDomain.CurrentDomain.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
    }

    private class PageInfo : IPrintPageInfo
    {
        public PrintPageSize PageSize => PrintPageSize.A4;
        public PrintPageOrientation Orientation => PrintPageOrientation.Landscape;
        public PrintMargins Margins => PrintMargins.Default;
        public IPrintPageNumberInfo PageNumberInfo => PrintPageNumberInfo.None;
    }
}
