using GarmeFen.Core.Localization;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Printing.Resources.Images;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using Xunit;

// Printing a dashboard image cell: a centred image keeps its own size (even when larger than the cell), the
// default mode only shrinks it into the cell.
// The query designer's clipboard (QueryClipboardService keeps one QueryClipboardOperation in the session): what was
// copied is a snapshot, and every paste gets its own copies with new ids.
public class WebFormsControlsTests
{
    [Fact]
    public void CopiedQueryPartsPasteAsSnapshotsWithNewIdsEachTime()
    {
        var query = new AnalysisQuery();
        var year = new Member("[Date].[Year].&[2024]", "[Date].[Year]") { CubeObjectCaption = new LocalizableString("2024") };

        var copied = QueryClipboardOperation.Copy(query, new IQueryPart[] { year });
        year.CubeObjectCaption = new LocalizableString("changed after copying");
        var first = copied.GetQueryPartsToPaste(query);
        var second = copied.GetQueryPartsToPaste(query);

        Assert.Equal(1, copied.Count);
        Assert.Equal("2024", copied.Caption);
        var pasted = Assert.IsType<Member>(Assert.Single(first));
        Assert.Equal(year.UniqueName, pasted.UniqueName);
        Assert.NotEqual(year.Guid, pasted.Guid);
        Assert.NotEqual(pasted.Guid, Assert.Single(second).Guid);
    }

    [Fact]
    public void CentredDashboardImagePrintsAtItsOwnSizeWhileTheDefaultShrinksItIntoTheCell()
    {
        var cell = new Size<Pixels>(100f, 100f);
        var image = new System.Drawing.Size(200, 50);

        var centred = new DashboardImagePrintSizeCalculator(ImageDisplay.Center, new DownscalingImagePrintSizeCalculator()).GetPrintedSize(cell, image);
        var byDefault = new DashboardImagePrintSizeCalculator(ImageDisplay.Default, new DownscalingImagePrintSizeCalculator()).GetPrintedSize(cell, image);

        Assert.Equal((200f, 50f), (centred.Width.Value, centred.Height.Value));
        Assert.Equal((100f, 25f), (byDefault.Width.Value, byDefault.Height.Value));
    }
}
