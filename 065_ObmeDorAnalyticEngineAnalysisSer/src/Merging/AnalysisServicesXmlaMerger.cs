/*
 * Merges a newly generated XMLA Alter script with an existing one, so that selected parts of the
 * existing definition carry over. Merge parses both strings and copies the existing database ID
 * into the new Alter's Object tag. It then passes the new Database element through each database
 * merger in turn. Each merger receives the previous result together with the unchanged existing
 * database. The final element replaces the original Database element in the new document, which is
 * returned as text.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

internal class AnalysisServicesXmlaMerger : IAnalysisServicesXmlaMerger
{
    /// <summary>
    /// Mergers run in array order, and each one works on the output of the one before it.
    /// </summary>
    private readonly IReadOnlyList<IDatabaseXmlMerger> _mergers;

    /// <summary>
    /// Fixes the running order: MDX scripts, actions, security, mining structures, partitions and
    /// aggregations, storage location, then database ID.
    /// </summary>
    public AnalysisServicesXmlaMerger(
        MdxScriptsXmlMerger mdxScriptsXmlMerger,
        ActionsXmlMerger actionsXmlMerger,
        SecurityXmlMerger securityXmlMerger,
        MiningStructuresXmlMerger miningStructuresXmlMerger,
        PartitionsAndAggregationsXmlMerger partitionsAndAggregationsXmlMerger,
        DatabaseLocationXmlMerger databaseLocationXmlMerger,
        RetainDatabaseId retainDatabaseId)
        : this(new IDatabaseXmlMerger[]
        {
            mdxScriptsXmlMerger,
            actionsXmlMerger,
            securityXmlMerger,
            miningStructuresXmlMerger,
            partitionsAndAggregationsXmlMerger,
            databaseLocationXmlMerger,
            retainDatabaseId
        })
    {
    }

    private AnalysisServicesXmlaMerger(params IDatabaseXmlMerger[] mergers) =>
        _mergers = mergers;

    public string Merge(string newXmla, string existingXmla)
    {
        // With no mergers the new script is returned without being parsed, so even malformed input
        // passes through.
        if (_mergers.None())
        {
            return newXmla;
        }

        // PreserveWhitespace keeps the formatting of both scripts in the returned text.
        var newXml = XDocument.Parse(newXmla, LoadOptions.PreserveWhitespace);
        var existingXml = XDocument.Parse(existingXmla, LoadOptions.PreserveWhitespace);
        return MergeWithServer(newXml, existingXml).ToString();
    }

    private XDocument MergeWithServer(XDocument newXml, XDocument existingXml)
    {
        MergeObjectDatabaseId(newXml, existingXml);
        MergeDatabase(newXml, existingXml);
        return newXml;
    }

    private static void MergeObjectDatabaseId(XDocument newXml, XDocument existingXml)
    {
        var newDatabaseId = newXml.GetDatabaseIdFromAlter();
        var existingDatabaseId = existingXml.GetDatabaseIdFromAlter();
        if (newDatabaseId is null || existingDatabaseId is null)
        {
            // A missing database ID in either Alter's Object tag aborts the merge before any
            // database element is touched.
            throw new ObjectXmlElementNotFoundException();
        }
        newDatabaseId.Value = existingDatabaseId.Value;
    }

    private void MergeDatabase(XDocument newXml, XDocument existingXml)
    {
        var newDatabase = newXml.GetDatabaseFromAlter();
        var existingDatabase = existingXml.GetDatabaseFromAlter();
        if (newDatabase is null || existingDatabase is null)
        {
            throw new DatabaseXmlElementNotFoundException();
        }
        var mergedDatabase = MergeDatabaseElement(newDatabase, existingDatabase);
        // Mergers work on copies, so newDatabase is still the node in the tree at this point and
        // can be swapped for the merged result.
        newDatabase.ReplaceWith(mergedDatabase);
    }

    private XElement MergeDatabaseElement(XElement newDatabase, XElement existingDatabase)
    {
        var mergedDatabase = newDatabase;
        foreach (var merger in _mergers)
        {
            mergedDatabase = merger.Merge(mergedDatabase, existingDatabase);
        }
        return mergedDatabase;
    }

    /// <summary>
    /// Lets a caller choose any set and order of mergers. An empty set makes Merge return its input
    /// unchanged.
    /// </summary>
    public static AnalysisServicesXmlaMerger Create(params IDatabaseXmlMerger[] mergers) =>
        new(mergers);
}
