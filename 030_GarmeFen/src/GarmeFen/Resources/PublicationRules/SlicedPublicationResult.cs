/*
 * Adds the sliced member's unique name and caption to a publication result.
 */
using System;

#nullable enable
namespace GarmeFen.Resources.PublicationRules;

[Serializable]
public class SlicedPublicationResult : PublicationResult
{
	public string? MemberUniqueName { get; set; }
	public string? MemberCaption { get; set; }
}
