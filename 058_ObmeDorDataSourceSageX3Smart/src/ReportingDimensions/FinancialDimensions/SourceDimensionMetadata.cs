/*
 * Converts table links to and from a serialisable form. Pack groups links by foreign-key table and
 * joins each group's expressions with "|", e.g. (T,"a") and (T,"b") become ("T","a|b"). Unpack
 * splits each Links string on every "|" and rebuilds one link per piece, with links ordered by
 * table group.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.JsonSerialization;
using Pelvazo.Text;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;

public record SageX3SourceDimensionMetadata
{
    public SageX3SourceDimensionMetadata(List<TableLinkMetadata> TableLinks)
    {
        this.TableLinks = TableLinks;
    }

    public List<TableLinkMetadata> TableLinks { get; init; }

    public void Deconstruct(out List<TableLinkMetadata> TableLinks)
    {
        TableLinks = this.TableLinks;
    }
}

public record TableLinkMetadata(string Table, string Links);

public static class SourceDimensionMetadataExtensions
{
    public static SageX3SourceDimensionMetadata Pack(this IReadOnlyList<TableLink> tableLinks) => new (tableLinks.GroupBy(l => l.ForeignKeyTable.Value).Select(g => new TableLinkMetadata(g.Key, g.Select(l => l.LinkExpression).Join("|"))).ToList());
    public static IReadOnlyList<TableLink> Unpack(this SageX3SourceDimensionMetadata metadata) => metadata.TableLinks.SelectMany(m => m.Links.Split("|").Select(l => new TableLink(new TableName(m.Table), l))).ToArray();
}
