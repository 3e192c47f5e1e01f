/*
 * Pairs a FormattedNumber with a title and optional time members. Instances compare by their value
 * alone, so lists of them sort by number.
 */
using System;
using System.Diagnostics;

namespace Pelvazo.Olap.Kpis;

[Serializable]
[DebuggerDisplay("{Title}: {Value}")]
public class NamedKpiResult : IComparable<NamedKpiResult>
{
	/// <summary>
	/// Title and Value start as empty rather than null; TimeMembers stays null.
	/// </summary>
	public NamedKpiResult()
	{
		Title = string.Empty;
		Value = FormattedNumber.Empty;
	}

	public NamedKpiResult(FormattedNumber value)
	{
		Title = string.Empty;
		Value = value;
	}

	public NamedKpiResult(string title, FormattedNumber value)
	{
		Title = title;
		Value = value;
	}

	public NamedKpiResult(string title, FormattedNumber value, string timeMembers) : this(title, value)
	{
		TimeMembers = timeMembers;
	}

	public string Title { get; set; }

	public string TimeMembers { get; set; }

	public FormattedNumber Value { get; set; }

	/// <summary>
	/// The title is ignored, and a null other throws.
	/// </summary>
	public int CompareTo(NamedKpiResult other)
	{
		return Value.CompareTo(other.Value);
	}
}
