/*
 * Holds the stored result of an on-demand refresh analysis as XML-serializable data: a version
 * number, the measure groups with the GUIDs of their data lineage, and one result per pipeline
 * with its unsupported and skip reasons. Each class has a parameterless constructor for the XML
 * serializer, which leaves the required members unset. Each class also has a constructor marked
 * SetsRequiredMembers that fills every required member in one call. The constructors copy the
 * incoming sequences into new lists, so the stored lists do not follow later changes to the source
 * sequence.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Contents;
using Pelvazo.Query.ModelLinking;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;

namespace ObmeDor.UI.Resources;

public class OnDemandRefreshAnalysisInfo
{
    /// <summary>
    /// Only the XML serializer should use this constructor, because it skips the required-member
    /// check and leaves both lists null until deserialization fills them.
    /// </summary>
    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public OnDemandRefreshAnalysisInfo()
    {
    }

    [SetsRequiredMembers]
    public OnDemandRefreshAnalysisInfo(
        int version,
        IEnumerable<OnDemandRefreshAnalysisMeasureGroupInfo> measureGroups,
        IEnumerable<OnDemandRefreshAnalysisPipelineInfo> pipelines)
    {
        Version = version;
        // ToList enumerates the sequence once, here, and a null sequence throws
        // ArgumentNullException, so callers must pass empty sequences instead of null.
        MeasureGroups = measureGroups.ToList();
        Pipelines = pipelines.ToList();
    }

    [XmlAttribute("Version")]
    public required int Version { get; set; }

    [XmlArray("MeasureGroups")]
    public required List<OnDemandRefreshAnalysisMeasureGroupInfo> MeasureGroups { get; set; }

    [XmlArray("Pipelines")]
    public required List<OnDemandRefreshAnalysisPipelineInfo> Pipelines { get; set; }
}

public class OnDemandRefreshAnalysisMeasureGroupInfo
{
    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public OnDemandRefreshAnalysisMeasureGroupInfo()
    {
    }

    [SetsRequiredMembers]
    public OnDemandRefreshAnalysisMeasureGroupInfo(
        string name,
        IEnumerable<Guid> dataLineage)
    {
        Name = name;
        DataLineage = dataLineage.ToList();
    }

    [XmlAttribute("Name")]
    public required string Name { get; set; }

    [XmlArray("DataLineage")]
    public required List<Guid> DataLineage { get; set; }
}

public class OnDemandRefreshAnalysisPipelineInfo
{
    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public OnDemandRefreshAnalysisPipelineInfo()
    {
    }

    [SetsRequiredMembers]
    public OnDemandRefreshAnalysisPipelineInfo(
        Guid domainId,
        string displayName,
        OnDemandRefreshSupportResult result,
        UnsupportedOnDemandRefreshReason unsupportedReason,
        SkipOnDemandRefreshReason skipReason)
    {
        DomainId = domainId;
        DisplayName = displayName;
        // Both reasons are stored whatever the result is; nothing here ties a reason to a
        // particular result value.
        Result = result;
        UnsupportedReason = unsupportedReason;
        SkipReason = skipReason;
    }

    [XmlAttribute("DomainId")]
    public required Guid DomainId { get; set; }

    [XmlAttribute("Result")]
    public required OnDemandRefreshSupportResult Result { get; set; }

    [XmlElement("DisplayName")]
    public required string DisplayName { get; set; }

    [XmlElement("UnsupportedReason")]
    public required UnsupportedOnDemandRefreshReason UnsupportedReason { get; set; }

    /// <summary>
    /// The XML element name differs from the property name, so renaming either one changes which
    /// stored documents load into SkipReason.
    /// </summary>
    [XmlElement("SkipRealTimeReason")]
    public required SkipOnDemandRefreshReason SkipReason { get; set; }
}
