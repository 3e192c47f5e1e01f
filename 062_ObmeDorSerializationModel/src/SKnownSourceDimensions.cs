/*
 * The source dimensions recorded for a data source, plus a metadata string. Each dimension has a
 * name, id, type and enabled flag; DisplayName and CreatedPipeline are marked as possibly null.
 */
using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel;

public class SKnownSourceDimensions
{
	public string Metadata { get; set; }
	public List<SSourceDimension> SourceDimensions { get; set; } = new();
}

public class SSourceDimension
{
	public string Name { get; set; }
	[CanBeNull]
	public string DisplayName { get; set; }
	public string Id { get; set; }
	public string DimensionType { get; set; }
	public bool IsEnabled { get; set; }
	[CanBeNull]
	public SPipelineReference CreatedPipeline { get; set; }
}
