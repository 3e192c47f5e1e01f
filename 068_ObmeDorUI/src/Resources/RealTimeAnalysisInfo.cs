/*
 * Holds an XML-serializable snapshot of a real-time analysis: a version number, measure groups
 * that each carry a list of lineage GUIDs, and one record per pipeline with its support result and
 * reasons. Each class has a parameterless constructor for the serializer. Each also has a
 * constructor that fills every required member and turns incoming sequences into lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Resources;

public class RealTimeAnalysisInfo
{
	[ForXmlSerializationOnly]
	public RealTimeAnalysisInfo()
	{
		// Required for XML serialization.
	}

	[SetsRequiredMembers]
	public RealTimeAnalysisInfo(
		int version,
		IEnumerable<RealTimeAnalysisMeasureGroupInfo> measureGroups,
		IEnumerable<RealTimeAnalysisPipelineInfo> pipelines
	)
	{
		Version = version;
		// ToList enumerates each sequence once into a new list, so later changes to the caller's
		// source do not reach these properties.
		MeasureGroups = measureGroups.ToList();
		Pipelines = pipelines.ToList();
	}

	[XmlAttribute(nameof(Version))]
	public required int Version { get; set; }

	[XmlArray(nameof(MeasureGroups))]
	public required List<RealTimeAnalysisMeasureGroupInfo> MeasureGroups { get; set; }

	[XmlArray(nameof(Pipelines))]
	public required List<RealTimeAnalysisPipelineInfo> Pipelines { get; set; }
}

public class RealTimeAnalysisMeasureGroupInfo
{
	[ForXmlSerializationOnly]
	public RealTimeAnalysisMeasureGroupInfo()
	{
		// Required for XML serialization.
	}

	[SetsRequiredMembers]
	public RealTimeAnalysisMeasureGroupInfo(string name, IEnumerable<Guid> dataLineage)
	{
		Name = name;
		DataLineage = dataLineage.ToList();
	}

	[XmlAttribute(nameof(Name))]
	public required string Name { get; set; }

	[XmlArray(nameof(DataLineage))]
	public required List<Guid> DataLineage { get; set; }
}

public class RealTimeAnalysisPipelineInfo
{
	[ForXmlSerializationOnly]
	public RealTimeAnalysisPipelineInfo()
	{
		// Required for XML serialization.
	}

	[SetsRequiredMembers]
	public RealTimeAnalysisPipelineInfo(Guid domainId, string displayName, RealTimeSupportResult result, UnsupportedRealTimeReason unsupportedReason, SkipRealTimeReason skipReason)
	{
		DomainId = domainId;
		DisplayName = displayName;
		Result = result;
		UnsupportedReason = unsupportedReason;
		SkipReason = skipReason;
	}

	[XmlAttribute(nameof(DomainId))]
	public required Guid DomainId { get; set; }

	[XmlAttribute(nameof(Result))]
	public required RealTimeSupportResult Result { get; set; }

	/// <summary>
	/// The property is required yet nullable, so it must be set but may be null.
	/// </summary>
	[XmlElement(nameof(DisplayName))]
	public required string? DisplayName { get; set; }

	[XmlElement(nameof(UnsupportedReason))]
	public required UnsupportedRealTimeReason UnsupportedReason { get; set; }

	/// <summary>
	/// The element name is taken from the enum type, so it serializes as SkipRealTimeReason rather
	/// than SkipReason. Renaming the enum changes the XML that readers expect.
	/// </summary>
	[XmlElement(nameof(SkipRealTimeReason))]
	public required SkipRealTimeReason SkipReason { get; set; }
}
