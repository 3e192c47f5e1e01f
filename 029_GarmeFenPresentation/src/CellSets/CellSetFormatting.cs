/*
 * Record of cell set formatting: a base style and index arrays for headers, aggregate headers, the
 * row column header and cells, sent under one-letter JSON keys, plus bold, italic, underline and
 * colour settings.
 */
using Newtonsoft.Json;
using Pelvazo.Attributes;

namespace GarmeFen.Presentation.CellSets;

[UsedInTypeScript]
public record CellSetFormatting {
	[JsonProperty("B")] public BaseStyle? BaseStyle { get; init; }
	[JsonProperty("H")] public int[] Header { get; init; }
	[JsonProperty("A")] public int[] AggregateHeader { get; init; }
	[JsonProperty("R")] public int? RowColumnHeader { get; init; }
	[JsonProperty("C")] public int[] Cells { get; init; }
	/// <summary>
	/// IsEmpty checks only these five properties, so BaseStyle and the index arrays may be set
	/// while IsEmpty is still true.
	/// </summary>
	public bool? Bold { get; set; }
	public bool? Italic { get; set; }
	public bool? Underline { get; set; }
	public string Color { get; set; }
	public string BgColor { get; set; }

	/// <summary>
	/// Returns true if no formatting has been applied (the default CellSetFormatting)
	/// </summary>
	[JsonIgnore]
	public bool IsEmpty => this is { Bold: null, Italic: null, Underline: null, Color: null, BgColor: null };
}
