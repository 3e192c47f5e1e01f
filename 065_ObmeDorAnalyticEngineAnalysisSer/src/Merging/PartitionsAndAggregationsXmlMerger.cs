/*
 * Keeps partitions and aggregation designs from the existing database for each measure group found
 * in both cubes. Groups are matched by the ID of the existing group, and unmatched groups on
 * either side are left as they are. Partitions come from the existing group, except that the
 * partition with ID "Pelvazo Partition" gets its source back from the new definition.
 */
using System.Linq;
using System.Xml.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using Pelvazo.Text.Xml;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

internal class PartitionsAndAggregationsXmlMerger : IDatabaseXmlMerger
{
    public XElement Merge(XElement newDatabaseXml, XElement existingDatabaseXml)
    {
        var mergedXml = new XElement(newDatabaseXml);
        MergeCube(mergedXml.GetCube(), existingDatabaseXml.GetCube());
        return mergedXml;
    }

    private static void MergeCube(XElement newCube, XElement existingCube)
    {
        if (existingCube is null || newCube is null)
        {
            // With no cube on either side there is nothing to match, so the copy is returned
            // unchanged.
            return;
        }
        foreach (var existingMeasureGroup in existingCube.GetMeasureGroups())
        {
            MergeMeasureGroup(newCube, existingMeasureGroup);
        }
    }

    private static void MergeMeasureGroup(XElement newCube, XElement existingMeasureGroup)
    {
        // The ID is read without a null check, so each existing measure group must carry one.
        var name = existingMeasureGroup.GetId().Value;
        var newMeasureGroup = newCube.GetMeasureGroup(name);
        if (newMeasureGroup == null)
        {
            return;
        }
        MergePartitions(newMeasureGroup, existingMeasureGroup);
        MergeAggregationDesigns(newMeasureGroup, existingMeasureGroup);
    }

    private static void MergePartitions(XElement newMeasureGroup, XElement existingMeasureGroup)
    {
        // When the existing group has no partitions root, the new group's root is removed as well,
        // so the result matches the existing state.
        if (existingMeasureGroup.GetPartitionsRoot() == null)
        {
            newMeasureGroup.GetPartitionsRoot()?.Remove();
            return;
        }

        // This is captured before the replace below, because that replace discards the new group's
        // own partitions, including this one.
        var originalPelvazoPartition =
            newMeasureGroup.GetPartitions().FirstOrDefault(p => p.GetId().Value == "Pelvazo Partition");
        newMeasureGroup
            .CloneAndReplaceChildIfNotNull(existingMeasureGroup, m => m.GetPartitionsRoot());
        // The lookup runs on the replaced root. It finds a partition only if the existing group
        // had one with this ID.
        var newPelvazoPartition =
            newMeasureGroup.GetPartitions().FirstOrDefault(p => p.GetId().Value == "Pelvazo Partition");
        // Server partitions are kept, but the "Pelvazo Partition" source is refreshed from the new
        // definition so it tracks the generated query.
        if (newPelvazoPartition != null && originalPelvazoPartition != null)
        {
            newPelvazoPartition.CloneAndReplaceChildIfNotNull(
                originalPelvazoPartition,
                p => p.GetPartitionSource());
        }
    }

    private static void MergeAggregationDesigns(XElement newMeasureGroup, XElement existingMeasureGroup)
    {
        newMeasureGroup
            .CloneAndReplaceChildIfNotNull(
                existingMeasureGroup,
                m => m.GetAggregationDesignsRoot());
    }
}
