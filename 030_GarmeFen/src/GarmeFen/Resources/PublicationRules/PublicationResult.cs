/*
 * Serializable record of a publication outcome, carrying an email address, the sending user's
 * name, optional failure details and the resource references listed as conditions met.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using GarmeFen.Core.Publications;
using GarmeFen.Core.Resources;

#nullable enable
namespace GarmeFen.Resources.PublicationRules;

[Serializable]
public class PublicationResult : IPublicationResult
{
	public required string Email { get; set; }
	public string? FailureDetails { get; set; }
	public required string SentByUserName { get; set; }
	public required List< ResourceReference< Resource > > ConditionsMet { get; set; }
}
