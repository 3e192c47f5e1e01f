/*
 * Checks how the table-of-contents builder numbers sections from a list of PDF documents. Each
 * document is given with its name, whether it appears in the contents, its section path and its
 * page count. Pages of documents left out of the contents still count toward later page numbers.
 */
using System.Linq;
using GarmeFen.Portal.Printing.Resources.ReportPacks;
using Xunit;

public class TableOfContentsTests
{
    [Fact]
    public void SectionsStartOnTheirFirstDocumentsPageCountingPagesLeftOutOfTheContents()
    {
        // Page trace: Cover takes pages 1 to 2 and is left out, North starts at page 3 and runs 3
        // pages, South starts at 6 with 1 page, and Costs starts at 7. The Sales section takes
        // North's start page, 3.
        var toc = new TableOfContentsPrintModelBuilder().Build(new TableOfContentsInfo(new[]
        {
            new PdfDocumentInfo("Cover", false, 2),
            new PdfDocumentInfo("North", true, new[] { "Sales", "North" }, 3),
            new PdfDocumentInfo("South", true, new[] { "Sales", "South" }, 1),
            new PdfDocumentInfo("Costs", true, new[] { "Costs" }, 2),
        }));

        Assert.Equal("Contents", toc.Title);
        Assert.Equal(new[] { ("Sales", 3), ("Costs", 7) }, toc.Items.Select(i => (i.Name, i.PageNumber)));
        Assert.Equal(new[] { ("North", 3), ("South", 6) }, toc.Items[0].Items.Select(i => (i.Name, i.PageNumber)));
        // Costs holds its document directly on the section, so it has no child entries.
        Assert.Empty(toc.Items[1].Items);
    }

    [Fact]
    public void ASectionMayHoldADocumentOfItsOwnBesideItsSubsections()
    {
        var toc = new TableOfContentsPrintModelBuilder().Build(new TableOfContentsInfo(new[]
        {
            new PdfDocumentInfo("Sales", true, new[] { "Sales" }, 2),
            new PdfDocumentInfo("North", true, new[] { "Sales", "North" }, 3),
        }));

        // The section's own document comes first, so Sales starts at page 1; North follows its 2
        // pages and starts at page 3.
        Assert.Equal(new[] { ("Sales", 1) }, toc.Items.Select(i => (i.Name, i.PageNumber)));
        Assert.Equal(new[] { ("North", 3) }, toc.Items[0].Items.Select(i => (i.Name, i.PageNumber)));
    }
}
