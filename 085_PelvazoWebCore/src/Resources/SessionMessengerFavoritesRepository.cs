/*
 * Wraps another favorites repository, forwarding each call to it, and after each add or remove
 * sends a favorites-changed event to the session's group. The single-ID overloads wrap the ID in a
 * sequence and call the sequence overloads, so the event is raised in one place. Lookups and
 * cleanup pass straight through without any message.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Resources
{
	/// <summary>
	/// Propagates changes to a favorites repository saying which favorites IDs have changed.
	/// </summary>
	public class SessionMessengerFavoritesRepository :
		IFavoritesRepository
	{
		// Data
		#region Properties
		private IFavoritesRepository FavoritesRepository { get; }
		private IClientMessageSender ClientMessageSender { get; }
		private SessionId SessionId { get; }
		#endregion

		// Construction
		#region Construction
		public SessionMessengerFavoritesRepository(IFavoritesRepository favoritesRepository, IClientMessageSender clientMessageSender, SessionId sessionId)
		{
			FavoritesRepository = favoritesRepository;
			ClientMessageSender = clientMessageSender;
			SessionId = sessionId;
		}
		#endregion

		// Methods
		#region IFavoritesRepository Members
		public bool IsFavorite(Guid resourceId)
		{
			return FavoritesRepository.IsFavorite(resourceId);
		}

		public void Add(Guid resourceId)
		{
			Add(resourceId.ToEnumerable());
		}

		public void Add(IEnumerable<Guid> resourceIds)
		{
			FavoritesRepository.Add(resourceIds);
			// The event is sent only after the inner Add returns, so if that call throws, clients
			// are not notified.
			OnFavoritesChanged(resourceIds, true);
		}

		public void Remove(Guid resourceId)
		{
			Remove(resourceId.ToEnumerable());
		}

		public void Remove(IEnumerable<Guid> resourceIds)
		{
			FavoritesRepository.Remove(resourceIds);
			OnFavoritesChanged(resourceIds, false);
		}

		public void CleanupDeleted()
		{
			// No event is sent here, so clients are not told about favorites this cleanup removes.
			FavoritesRepository.CleanupDeleted();
		}
		#endregion

		private void OnFavoritesChanged(IEnumerable<Guid> resourceIds, bool isFavorite)
		{
			// The event carries the same ID sequence the caller passed, flagged true for Add and
			// false for Remove.
			ClientMessageSender.SendEventToSessionGroup(SessionId, new FavoritesChangedEvent
			{
				ResourceIds = resourceIds,
				IsFavorite = isFavorite
			});
		}
	}
}
