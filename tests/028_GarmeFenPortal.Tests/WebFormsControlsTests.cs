using GarmeFen.Core.Localization;
using GarmeFen.Portal.Controls;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using Xunit;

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
}
