/*
 * Converts publication history between its stored form, which has an XML details element and an
 * integer status, and PublicationHistoryDetails, which has a typed result and a PublicationStatus.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Publications;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Persistence
{
	public static class PublicationPersistenceExtensions
	{
		/// <summary>
		/// Wraps the interface-typed result in SerializableUnknownType for XML; Deserialize unwraps
		/// the same wrapper, so the two must change together.
		/// </summary>
		internal static XElement Serialize(this IPublicationResult result)
		{
			return new SerializableUnknownType<IPublicationResult>(result).Serialize(new XmlSerializerNamespaces());
		}

		internal static IPublicationResult Deserialize (this XElement xElement)
		{
			return xElement.Deserialize<SerializableUnknownType<IPublicationResult>>().Value;
		}

		internal static PublicationHistoryDetails ToPublicationDetails (this PublicationHistory history)
		{
			return new PublicationHistoryDetails
			{
				Recipient = history.Recipient,
				Timestamp = history.Timestamp,
				PublicationId = history.PublicationId,
				Status = (PublicationStatus)history.Status,
				Details = history.Details.Deserialize()
			};
		}

		/// <summary>
		/// Status is stored as the enum's GetHashCode, which for an int-backed enum is its numeric
		/// value, so the cast in ToPublicationDetails restores it.
		/// </summary>
		internal static PublicationHistory ToPublicationHistory (this PublicationHistoryDetails details)
		{
			return new PublicationHistory
			{
				Recipient = details.Recipient,
				Timestamp = details.Timestamp,
				PublicationId = details.PublicationId,
				Status = details.Status.GetHashCode(),
				Details = details.Details.Serialize()
			};
		}
	}
}
