#nullable enable
using System;
using GarmeFen.Core.Persistence;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Persistence;
using Pelvazo.Text;

namespace ObmeDor.Core.Relational;

/// <summary>
/// Picklist column whose values come from a pipeline; the kind says whether values are strings or
/// integers.
/// </summary>
public record PicklistDataType(
	PicklistKind ReferencedTypeKind,
	IPipelineReferenceState PicklistPipeline) : DataType
{
	/// <summary>
	/// Matches the kind.
	/// </summary>
	/// <typeparam name="T">The type of result.</typeparam>
	/// <param name="string">What to run when the kind is a string.</param>
	/// <param name="integer">What to run when the kind is an integer.</param>
	/// <returns>The chosen result.</returns>
	public T MatchKind<T>(Func<T> @string, Func<T> integer)
	{
		// Only the delegate for the current kind runs; any other kind value throws
		// ArgumentOutOfRangeException.
		var ret = ReferencedTypeKind switch
		{
			PicklistKind.String => @string(),
			PicklistKind.Integer => integer(),
			_ => throw new ArgumentOutOfRangeException()
		};
		return ret;
	}

	public PicklistKind ReferencedTypeKind  { get; init; } = ReferencedTypeKind;
	public IPipelineReferenceState PicklistPipeline { get; init; } = PicklistPipeline;

	/// <summary>
	/// Display name combines the picklist name with the pipeline's name.
	/// </summary>
	public override string FriendlyName => DataTypeNames.FriendlyNameWithConfiguration
		.FormatWith(DataTypeNames.Picklist, PicklistPipeline.Name);
}
