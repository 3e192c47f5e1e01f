namespace GarmeFen.Resources.Query;

using GarmeFen.Core;
using Pelvazo.Exceptions;
using Pelvazo.Query;

/// <summary>
/// An exception class that provides the client with the Id of the parent resource of the unmapped query part
/// that was referenced by another resource. This allows the client to ask the user if the referenced resource
/// also has a newer version available fore import, and if so import the newer version instead of importing a containing
/// version that refers to unmapped query parts.
/// </summary>
public class UnmappedQueryPartInReviewableResourceException : LocalizedException, IClientDataException
{
	/// <summary>
	/// Parent id of the resource that owns the unmapped query part, or Guid.Empty when that
	/// resource could not be read.
	/// </summary>
	public Guid ResourceId { get; }

	/// <summary>Carries the unmapped part's messages, with the owning resource's id for the client.</summary>
	public UnmappedQueryPartInReviewableResourceException(UnmappedQueryPartException unmappedQueryPartException, Guid resourceId)
		: base(unmappedQueryPartException.LogMessage, unmappedQueryPartException.AdvancedErrorMessage, unmappedQueryPartException.SimpleErrorMessage, unmappedQueryPartException)
	{
		ResourceId = resourceId;
	}

	/// <summary>
	/// Builds a new dictionary on each read; the key is taken from the SaveInvoice property name so
	/// client code finds it under "ResourceId".
	/// </summary>
	public Dictionary<string, string> ClientData => new() { [nameof(ResourceId)] = ResourceId.ToString() };
}
